// The host's part: Unity would load these objects from the scene and prefab files, which are not
// written; this builds the same objects in code. The tests build their scene through it too.
using UnityEngine;
using UnityEngine.UI;
using Cinemachine;

public static class Scene
{
    /// <summary>
    /// Program reports a ground contact once a spinner's centre is farther than this from the
    /// origin on the ground plane.
    /// </summary>
    public const float ArenaRadius = 25f;
    /// <summary>
    /// Radius of the ring of spawn points built below.
    /// </summary>
    public const float SpawnRadius = 15f;
    public static GameObject ground;

    /// <summary>
    /// The managers, camera, arena and prefabs. The match starts on the first Host.Step, when
    /// GameManager's Start runs.
    /// </summary>
    public static void Build(GameManager.GameMode mode)
    {
        // Prefabs sit under an inactive object, so they take no part in the frames.
        var prefabs = new GameObject("Prefabs");
        prefabs.SetActive(false);
        // All managers share one object; Singleton finds each with FindObjectOfType, and
        // AddComponent runs any Awake at once.
        var managers = new GameObject("Managers");
        GameManager game = managers.AddComponent<GameManager>();
        PlayersManager players = managers.AddComponent<PlayersManager>();
        MenuManager menu = managers.AddComponent<MenuManager>();
        managers.AddComponent<SettingsManager>();
        managers.AddComponent<DataManager>();
        managers.AddComponent<ProgressManager>();
        managers.AddComponent<TournamentManager>();
        managers.AddComponent<AdsManager>();
        game.gameMode = mode;

        // Camera.main finds this camera, and ScreenToWorldPoint maps the screen around its x and
        // y.
        new GameObject("Main Camera").AddComponent<Camera>().transform.position = new Vector3(0f, 60f, -30f);
        var vCam = new GameObject("vCam");
        game.vCam = vCam.AddComponent<CinemachineVirtualCamera>();
        vCam.AddComponent<CinemachineFramingTransposer>().m_CameraDistance = 39.93f;

        Arena arena = new GameObject("Arena").AddComponent<Arena>();
        // CrownPosition keeps the default local position, so the crown spot is the arena's origin.
        arena.crownPosition = Child(arena.gameObject, "CrownPosition").transform;
        Hill hill = Child(arena.gameObject, "Hill").AddComponent<Hill>();
        hill.top = Child(hill.gameObject, "Top").transform;
        ground = Child(arena.gameObject, "Ground");
        ground.tag = "ground";
        if (mode == GameManager.GameMode.Crown)
        {
            // The crown starts at the crown spot; Program sends it the trigger once a spinner's
            // centre comes within that spinner's radius plus 0.5.
            GameObject crown = Child(arena.gameObject, "Crown", arena.crownPosition.position);
            crown.AddComponent<SphereCollider>().isTrigger = true;
            crown.AddComponent<Crown>();
        }
        game.spawnPoints = new Transform[8];
        for (int i = 0; i < game.spawnPoints.Length; i++)
        {
            // Eight points 45 degrees apart on the radius-15 circle: point 0, the player's, is at
            // (0, 0, -15), point 2 at (15, 0, 0) and point 4 at (0, 0, 15).
            float angle = i * 2f * System.MathF.PI / game.spawnPoints.Length;
            game.spawnPoints[i] = Child(arena.gameObject, "Spawn" + i, new Vector3(SpawnRadius * System.MathF.Sin(angle), 0f, -SpawnRadius * System.MathF.Cos(angle))).transform;
        }

        // Instantiate places each copy with no parent, so the copies are active and run frames
        // while this prefab does not.
        GameObject prefab = Child(prefabs, "Spinner");
        Spinner spinner = prefab.AddComponent<Spinner>();
        prefab.AddComponent<Rigidbody>();
        prefab.AddComponent<SphereCollider>().radius = 1f;
        prefab.AddComponent<TrailRenderer>();
        GameObject nameHolder = Child(prefab, "Name", new Vector3(0f, 2f, 0f));
        spinner.nameHolder = nameHolder.AddComponent<TextMesh>();
        nameHolder.AddComponent<MeshRenderer>();
        GameObject root = Child(prefab, "Root");
        spinner.spinnerRoot = root.AddComponent<SpinnerRoot>();
        // Instantiate points each copy's parts at the copy's own Disc and Tip renderers, each with
        // its own material.
        spinner.spinnerRoot.parts = new Renderer[] { Child(root, "Disc", new Vector3(0f, 0.3f, 0f)).AddComponent<MeshRenderer>(), Child(root, "Tip", new Vector3(0f, -0.3f, 0f)).AddComponent<MeshRenderer>() };
        spinner.crownRoot = Child(prefab, "CrownRoot", new Vector3(0f, 1.5f, 0f)).transform;
        spinner.particleBody = Child(prefab, "BodyParticle");
        spinner.particleFloor = Child(prefab, "FloorParticle");
        spinner.particleSpin = Child(prefab, "SpinParticle");
        spinner.particleMenu = Child(prefab, "MenuParticle");
        // Burst sits under Prefabs, not under the spinner prefab, so it is not copied: every
        // spawned spinner refers to this one object.
        spinner.particleBurst = Child(prefabs, "Burst");
        spinner.particleBurst.AddComponent<ParticleSystem>();
        // Instantiate redirects this to each copy's own transform.
        spinner.spinner = prefab.transform;
        spinner.speed = 10f;
        spinner.speedMultipier = 1f;
        game.spinnerPrefab = prefab;
        players.rageNuke = RageEffect(prefabs, "RageNuke");
        players.rageFireTrail = RageEffect(prefabs, "RageFireTrail");
        game.plusOne = Child(prefabs, "PlusOne");
        game.plusOne.AddComponent<Text>();

        menu.inGameCanvas = new GameObject("InGameCanvas");
        menu.rageFiller = Child(menu.inGameCanvas, "RageFiller").AddComponent<Image>();
        menu.rageAnimation = Child(menu.inGameCanvas, "RageAnimation");
        menu.rageAnimation.SetActive(false);
        menu.playerDiesInstantCanvas = new GameObject("PlayerDiesInstantCanvas");
        // Hidden until OpenPlayerDiesInstantCanvas shows it; Program prints its texts only when it
        // is active.
        menu.playerDiesInstantCanvas.SetActive(false);
        menu.killerText = Child(menu.playerDiesInstantCanvas, "Killer").AddComponent<Text>();
        menu.rankText = Child(menu.playerDiesInstantCanvas, "Rank").AddComponent<Text>();
        menu.reviveCanvas = new GameObject("ReviveCanvas");
        menu.reviveCanvas.SetActive(false);
        menu.reviveKillerText = Child(menu.reviveCanvas, "Killer").AddComponent<Text>();
        menu.reviveRankText = Child(menu.reviveCanvas, "Rank").AddComponent<Text>();
        menu.freeRevive = Child(menu.reviveCanvas, "FreeRevive");
    }

    /// <summary>
    /// Parent first, then local position, so the child sits that far from its parent; the default
    /// zero puts it at the parent's position.
    /// </summary>
    static GameObject Child(GameObject parent, string name, Vector3 localPosition = default)
    {
        var child = new GameObject(name);
        child.transform.SetParent(parent.transform);
        child.transform.localPosition = localPosition;
        return child;
    }

    static GameObject RageEffect(GameObject prefabs, string name)
    {
        GameObject effect = Child(prefabs, name);
        // mainParticle is the ParticleSystem on the same object, which RageParticle.Init tints and
        // plays.
        effect.AddComponent<RageParticle>().mainParticle = effect.AddComponent<ParticleSystem>();
        return effect;
    }
}
