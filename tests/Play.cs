using System;
using System.Linq;
using UnityEngine;
using Xunit;

// The engine's state is shared: tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Builds the scene through the example's code and drives it as the host does: frames of 0.02 s,
/// contacts delivered with SendMessage.
/// </summary>
static class Play
{
    public const float Dt = 0.02f;
    public static GameManager Game => Singleton<GameManager>.Instance;
    public static PlayersManager Players => Singleton<PlayersManager>.Instance;
    public static MenuManager Menu => Singleton<MenuManager>.Instance;
    public static SettingsManager Settings => Singleton<SettingsManager>.Instance;
    public static Spinner Player => Players.currentPlayer.GetComponent<Spinner>();
    public static Spinner[] AIs => Players.players.Select(p => p.GetComponent<Spinner>()).Where(s => s.controllerType == Spinner.ControllerType.AI).ToArray();

    /// <summary>
    /// A fresh scene and its first frame, in which GameManager starts the match.
    /// </summary>
    public static void Start(GameManager.GameMode mode = GameManager.GameMode.BattleRoyale)
    {
        Host.Reset();
        UnityEngine.Random.InitState(1);
        Scene.Build(mode);
        Host.Step(Dt);
    }

    public static void Run(float seconds)
    {
        for (int i = 0; i < Math.Round(seconds / Dt); i++)
        {
            Host.Step(Dt);
        }
    }

    public static Spinner AI(Spinner.AIType type) => AIs.First(s => s.baseType == type);

    public static void Touch(Spinner s, GameObject other, Vector3 normal, float relativeSpeed = 0f)
    {
        s.gameObject.SendMessage("OnCollisionEnter", new Collision { gameObject = other, contacts = new[] { new ContactPoint { point = s.spinner.position, normal = normal } }, relativeVelocity = new Vector3(relativeSpeed, 0f, 0f) });
    }

    public static void Near(Vector3 expected, Vector3 actual)
    {
        Assert.True((expected - actual).magnitude < 1e-3f, $"expected {expected}, got {actual}");
    }
}
