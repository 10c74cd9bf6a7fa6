/*
 * Checks each gameplay job end to end by building the real scene with the Play helpers, stepping
 * frames of 0.02 s and delivering collisions and triggers through SendMessage. Each test starts a
 * fresh seeded match, then drives inputs, contacts or timers and asserts on spinner fields, the
 * managers' singletons and PlayerPrefs. Play.Start must come first in every test but the one that
 * builds the scene itself, because it resets the shared engine state. Pushes follow one traced
 * pattern: the touched body's velocity loses the push times the contact normal.
 */
using System.Linq;
using Cinemachine;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static Play;
using AIType = Spinner.AIType;

/// <summary>
/// One test for each job of the game, through the scene the program builds.
/// </summary>
public class JobTests
{
    /// <summary>
    /// The upward normal stands for landing on the ground in the elimination and death tests.
    /// </summary>
    static readonly Vector3 Up = new Vector3(0f, 1f, 0f);

    [Fact]
    public void InitScalesSpeedByTypeAndSetsThreshold()
    {
        // Here the scene is built without the first frame, so the match has not started and Init's
        // values are read untouched.
        Host.Reset();
        Scene.Build(GameManager.GameMode.BattleRoyale);
        // Spawns a spinner from the game's prefab and initialises it directly, with no position,
        // colour or extra flag.
        Spinner Make(Spinner.ControllerType controller, AIType type)
        {
            Spinner s = Object.Instantiate(Game.spinnerPrefab, new Vector3(), Quaternion.identity).GetComponent<Spinner>();
            s.Init("s", controller, type, new Vector3(), new Color(), false);
            return s;
        }
        Assert.InRange(Make(Spinner.ControllerType.AI, AIType.aggresive).speed, 6.5f, 7f);
        Assert.Equal(3.2f, Make(Spinner.ControllerType.AI, AIType.offansive).speed, 3);
        Spinner defansive = Make(Spinner.ControllerType.AI, AIType.defansive);
        Assert.Equal(6.5f, defansive.speed, 3);
        // The defansive AI's threshold is 29.25 against the player's 29, so threshold varies with
        // controller or type as well as speed.
        Assert.Equal(29.25f, defansive.threshold);
        Spinner player = Make(Spinner.ControllerType.player, AIType.aggresive);
        Assert.Equal(10f, player.speed);
        Assert.Equal(29f, player.threshold);
    }

    [Fact]
    public void MatchStartSpawnsTargetsAndLaunches()
    {
        Play.Start();
        Assert.Equal(8, Players.players.Count);
        Assert.Equal(GameManager.GameState.inGame, Game.gameState);
        Assert.All(AIs, s => Assert.True(s.target != null));
        // The clumpsy AI heads for the hill's top instead of another spinner.
        Assert.Equal(Hill.current.top, AI(AIType.clumpsy).target);
        // The launch velocity (0, 9, 30) is the same one a respawned player gets.
        Near(new Vector3(0f, 9f, 30f), Player.rb.velocity);
        // 3.28 s is 164 frames, which with Start's frame leaves the AIs still frozen at about 3.3
        // s.
        Run(3.28f);
        Assert.All(AIs, s => Assert.False(s.canMove));
        Assert.All(AIs, s => Assert.Equal(0f, s.rb.velocity.magnitude));
        // Two more frames, 3.32 s in total, are enough for the aggresive AI to start moving.
        Run(0.04f);
        Assert.True(AI(AIType.aggresive).rb.velocity.magnitude > 0f);
    }

    [Fact]
    public void DragSteersOppositeThenCoasts()
    {
        Play.Start();
        Run(0.32f);
        // The press starts at screen point (540, 960), and the second frame moves it 100 px to the
        // right.
        Input.mouseButtons[0] = true;
        Input.mousePosition = new Vector3(540f, 960f, 0f);
        Host.Step(Dt);
        Input.mousePosition = new Vector3(640f, 960f, 0f);
        Host.Step(Dt);
        Assert.True(Player.touchBegan);
        // A rightward drag gives x velocity -12, opposite to the finger, and the vertical 9 is
        // kept.
        Near(new Vector3(-12f, 9f, 0f), Player.rb.velocity);
        Input.mouseButtons[0] = false;
        Host.Step(Dt);
        // One frame after release, x drops in size from 12 to 11.94 while y stays at 9, so the
        // spinner coasts rather than stopping.
        Near(new Vector3(-11.94f, 9f, 0f), Player.rb.velocity);
    }

    [Fact]
    public void AISteersByTypeAndPicksTargets()
    {
        Play.Start();
        Run(3.32f);
        Spinner aggresive = AI(AIType.aggresive);
        Transform point = new GameObject("point").transform;
        // The offset (3, 0, 4) has length 5, so the steering direction is (0.6, 0, 0.8).
        point.position = aggresive.spinner.position + new Vector3(3f, 0f, 4f);
        aggresive.target = point;
        Host.Step(Dt);
        // One step toward the target gives velocity along that unit direction at 1.5 times the
        // spinner's speed.
        Near(new Vector3(0.6f, 0f, 0.8f) * (1.5f * aggresive.speed), aggresive.rb.velocity);
        Assert.Equal(Player.transform, AI(AIType.aggresive2).target);
        Assert.Equal(Arena.current.crownPosition, AI(AIType.center).target);
        for (int i = 0; i < 20; i++)
        {
            // Twenty random picks check that an AI never targets itself and only targets spinners
            // still in the match.
            aggresive.PickATarget();
            Assert.NotEqual(aggresive.transform, aggresive.target);
            Assert.Contains(aggresive.target.gameObject, Players.players);
        }
    }

    [Fact]
    public void RageStartsAfterFiveSecondsAndEndsAtContact()
    {
        Play.Start();
        Spinner p = Player;
        // 5.1 s is 255 frames, just past the five seconds that fill the rage meter.
        Run(5.1f);
        Assert.True(p.inRageMode);
        Assert.Equal(10f * Settings.rageSpeed, p.speed, 3);
        Assert.Equal(1f, Menu.rageFiller.fillAmount);
        Assert.True(Menu.rageAnimation.activeSelf);
        // During the player's rage the offansive AI's speed of 3.2 is doubled to 6.4.
        Assert.Equal(6.4f, AI(AIType.offansive).speed, 3);
        RageParticle nuke = Object.FindObjectOfType<RageParticle>();
        Assert.Equal(p.spinner, nuke.transform.parent);
        Assert.True(nuke.mainParticle.isPlaying);
        // With physicsChange on, the rage push of 12 must not stay in the next hit's push of 8.
        Settings.physicsChange = true;
        Rigidbody hit = AI(AIType.offansive).rb;
        // The first touch still carries the rage force and ends rage mode, so the second uses the
        // plain push of 8.
        foreach (float push in new[] { 8f * Settings.rageForce, 8f })
        {
            Vector3 before = hit.velocity;
            Touch(p, hit.gameObject, new Vector3(1f, 0f, 0f));
            Near(before - new Vector3(push, 0f, 0f), hit.velocity);
        }
        Assert.False(p.inRageMode);
        Assert.Equal(p.baseSpeed, p.speed);
        Assert.Equal(0f, Menu.rageFiller.fillAmount);
    }

    [Fact]
    public void ContactPushesCreditsAndLocksSteering()
    {
        Play.Start();
        Run(0.32f);
        Spinner p = Player, ai = AI(AIType.defansive);
        p.rb.velocity = new Vector3(10f, 0f, 0f);
        // The AI is set to clumpsy so the test can see that being hit changes its type.
        ai.aiType = AIType.clumpsy;
        Touch(p, ai.gameObject, new Vector3(-1f, 0f, 0f));
        // The AI was still frozen, so its velocity goes from 0 to 0 - 8 * (-1) = 8 along x.
        Near(new Vector3(8f, 0f, 0f), ai.rb.velocity);
        Assert.Equal(p, ai.killer);
        Assert.Equal(2.2f, Object.FindObjectOfType<ParticleSystem>().transform.localScale.x, 3);
        Touch(ai, p.gameObject, new Vector3(1f, 0f, 0f));
        // The player's x velocity drops from 10 to 10 - 8 * 1 = 2, and the hitter becomes its
        // killer.
        Near(new Vector3(2f, 0f, 0f), p.rb.velocity);
        Assert.Equal(ai, p.killer);
        Assert.NotEqual(AIType.clumpsy, ai.aiType);
        // 0.34 s is 17 frames with steering still locked, and the 18th frame frees it.
        Run(0.34f);
        Assert.False(p.canMove);
        Host.Step(Dt);
        Assert.True(p.canMove);
    }

    [Fact]
    public void CrownShatterGrowsTheWinnerAndTheAIRespawns()
    {
        Play.Start(GameManager.GameMode.Crown);
        Spinner p = Player, ai = AI(AIType.aggresive);
        Assert.Equal(Crown.current.transform, ai.target);
        p.rb.velocity = new Vector3(30f, 0f, 0f);
        // A relative speed of 40 is passed so the hit is hard enough to shatter the AI.
        Touch(p, ai.gameObject, new Vector3(-1f, 0f, 0f), 40f);
        Assert.True(ai.isBroken);
        // A single shatter gives experience 2, scale 1.4 and camera distance 39.93 * 1.1.
        Assert.Equal(2, p.experience);
        Assert.Equal(1.4f, p.transform.localScale.x, 3);
        Assert.Equal(39.93f * 1.1f, Game.vCam.GetCinemachineComponent<CinemachineFramingTransposer>().m_CameraDistance, 3);
        Assert.Equal("+1", Object.FindObjectOfType<Text>().text);
        Assert.Equal(1, Menu.KillCount);
        // After 50 frames a spinner with the broken AI's name is back, whole, at its start
        // position.
        Run(1f);
        Spinner back = AIs.Single(s => s._name == ai._name);
        Assert.False(back.isBroken);
        Near(ai.startPosition, back.spinner.position);
    }

    [Fact]
    public void CrownKingIsTargetedAndThePlayerRespawnsAfterTheCountdown()
    {
        Play.Start(GameManager.GameMode.Crown);
        Spinner p = Player, ai = AI(AIType.aggresive);
        // The crown's trigger is fed the AI's sphere collider, making that AI the king and
        // parenting the crown to its crown root.
        Crown.current.gameObject.SendMessage("OnTriggerEnter", ai.sphere);
        Assert.Equal(ai, Crown.current.king);
        Assert.True(ai.hasCrown);
        Assert.Equal(ai.crownRoot, Crown.current.transform.parent);
        // A spinner spawned after a king exists targets the king's spinner body.
        Game.SpawnAI(new Vector3(), "new", Spinner.ControllerType.AI, AIType.offansive, new Color(), false);
        Assert.Equal(ai.spinner, Players.players.Last().GetComponent<Spinner>().target);
        ai.rb.velocity = new Vector3(40f, 0f, 0f);
        Touch(ai, p.gameObject, new Vector3(-1f, 0f, 0f), 40f);
        Assert.True(p.isBroken);
        // 149 frames keep the broken player in place, and the 150th, about 3 s after the break,
        // swaps in a new one.
        Run(2.98f);
        Assert.Equal(p, Player);
        Host.Step(Dt);
        Assert.NotEqual(p, Player);
        Assert.False(Player.isBroken);
        Near(new Vector3(0f, 9f, 30f), Player.rb.velocity);
    }

    [Fact]
    public void BattleRoyaleEliminatesAndThePlayerWinsLast()
    {
        Play.Start();
        Run(0.32f);
        Spinner p = Player, victim = AI(AIType.aggresive), chaser = AI(AIType.offansive);
        // Setting the killer credits the player when the victim falls.
        victim.killer = p;
        chaser.target = victim.spinner;
        Touch(victim, Scene.ground, Up);
        Assert.True(victim.isBroken);
        Assert.Equal(8, victim.rank);
        Assert.DoesNotContain(victim.gameObject, Players.players);
        Assert.Equal(1, p.experience);
        Assert.Equal(1, Menu.KillCount);
        Assert.NotEqual(victim.spinner, chaser.target);
        Spinner leaver = AI(AIType.defansive);
        // Leaving a trigger tagged "out" eliminates the spinner with the next rank, 7.
        leaver.gameObject.SendMessage("OnTriggerExit", new GameObject("out") { tag = "out" }.AddComponent<SphereCollider>());
        Assert.Equal(7, leaver.rank);
        // Grounding the rest leaves the player last, which ends the match and writes one win and
        // one kill to PlayerPrefs.
        foreach (Spinner s in AIs)
        {
            Touch(s, Scene.ground, Up);
        }
        Assert.Equal(GameManager.GameState.endGame, Game.gameState);
        Assert.False(p.canMove);
        Assert.Equal(1, PlayerPrefs.GetInt("wins"));
        Assert.Equal(1, PlayerPrefs.GetInt("kills"));
    }

    [Fact]
    public void PlayerDeathShowsTheDeathCanvasAndTheLastAIEndsTheMatch()
    {
        Play.Start();
        // The kill count set here is what the player's death saves as "kills".
        Menu.KillCount = 2;
        Touch(Player, Scene.ground, Up);
        Assert.True(Menu.playerDiesInstantCanvas.activeSelf);
        Assert.False(Menu.reviveCanvas.activeSelf);
        // With no killer set, the death canvas names the player itself.
        Assert.Equal("self", Menu.killerText.text);
        Assert.Equal("8", Menu.rankText.text);
        Assert.False(Menu.inGameCanvas.activeSelf);
        Assert.Equal(0, PlayerPrefs.GetInt("wins"));
        Assert.Equal(2, PlayerPrefs.GetInt("kills"));
        // 3.4 s is 170 frames of the match running on without the player.
        Run(3.4f);
        Spinner[] ais = AIs;
        foreach (Spinner s in ais.Skip(1))
        {
            Touch(s, Scene.ground, Up);
        }
        Assert.Equal(GameManager.GameState.endGame, Game.gameState);
        Assert.False(ais[0].canMove);
    }

    [Fact]
    public void PadsAndRampsPushAndLockSteering()
    {
        Play.Start();
        Run(0.32f);
        Spinner p = Player;
        p.rb.velocity = new Vector3();
        // A "bounce" pad pushes 5 along the contact normal and locks steering for 0.3 s, 15
        // frames.
        Touch(p, new GameObject("pad") { tag = "bounce" }, new Vector3(0f, 0f, 1f));
        Near(new Vector3(0f, 0f, 5f), p.rb.velocity);
        Assert.False(p.canMove);
        Run(0.3f);
        Assert.True(p.canMove);
        p.rb.velocity = new Vector3();
        Touch(p, new GameObject("pad") { tag = "maxbounce" }, new Vector3(1f, 0f, 0f));
        Near(new Vector3(9f, 0f, 0f), p.rb.velocity);
        p.rb.velocity = new Vector3();
        var ramp = new GameObject("ramp") { tag = "ramp" };
        // This quaternion turns the ramp 90 degrees about y, so its forward axis points along +x
        // and the 30 push lands on x.
        ramp.transform.rotation = new Quaternion(0f, 0.70710677f, 0f, 0.70710677f);
        p.gameObject.SendMessage("OnTriggerEnter", ramp.AddComponent<SphereCollider>());
        Near(new Vector3(30f, 0f, 0f), p.rb.velocity);
    }

    [Fact]
    public void ChangeSpeedDoublesForFiveSeconds()
    {
        Play.Start();
        // Rage is turned off so it cannot change the speed during the five seconds.
        Settings.rageOn = false;
        Player.ChangeSpeed();
        Assert.Equal(20f, Player.speed);
        // 4.98 s is 249 frames at double speed, and the 250th frame restores 10.
        Run(4.98f);
        Assert.Equal(20f, Player.speed);
        Host.Step(Dt);
        Assert.Equal(10f, Player.speed);
    }

    [Fact]
    public void SetColorColoursPartsAndTrail()
    {
        Play.Start();
        var color = new Color(0.1f, 0.2f, 0.3f);
        Player.SetColor(color);
        Assert.All(Player.spinnerRoot.parts, part => Assert.Equal(color, part.material.color));
        Assert.Equal(color, Player.trail.material.color);
        // Only the player's trail is recoloured, not other spinners'.
        Assert.NotEqual(color, AI(AIType.aggresive).trail.material.color);
    }
}
