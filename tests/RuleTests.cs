/*
 * Checks the edge rules under the gameplay jobs: that breaking a spinner happens once and only
 * during a match, the shatter threshold for crown hits, experience-weighted pushes, speed after AI
 * type changes, the experience cap and the choice of revive canvas. Tests that try several inputs
 * start a fresh match for each one, because each case changes the shared managers or PlayerPrefs.
 */
using System;
using System.Collections.Generic;
using Cinemachine;
using UnityEngine;
using Xunit;
using static Play;
using AIType = Spinner.AIType;

/// <summary>
/// The rules and branches that the jobs rest on.
/// </summary>
public class RuleTests
{
    [Fact]
    public void BreakActsOnceAndOnlyInAMatch()
    {
        Play.Start();
        Spinner ai = AI(AIType.aggresive);
        ai.Break(ai.spinner.position, 10f, ai);
        // A second Break on the same spinner must not count again, so the rank stays 8, 7 spinners
        // remain and only one chunk is recorded.
        ai.Break(ai.spinner.position, 10f, ai);
        Assert.Equal(8, ai.rank);
        Assert.Equal(7, Players.players.Count);
        Assert.Single(Players.spinnerChunks);
        Assert.All(ai.spinnerRoot.parts, part => Assert.True(part.transform.parent == null && part.GetComponent<Rigidbody>().velocity.magnitude > 0f));
        // Once the game state is endGame, Break leaves spinners whole.
        Game.gameState = GameManager.GameState.endGame;
        Spinner other = AI(AIType.offansive);
        other.Break(other.spinner.position, 10f, other);
        Assert.False(other.isBroken);
    }

    [Fact]
    public void CrownShatterNeedsThresholdAndFavoursTheAIOverACoastingPlayer()
    {
        // Each case holds the player at 12 and the AI at -10: a coasting player at relative speed
        // 40 does not shatter, a dragging one does, and at 30 neither does.
        foreach (var (dragging, relativeSpeed, shatters) in new[] { (false, 40f, false), (true, 40f, true), (true, 30f, false) })
        {
            Play.Start(GameManager.GameMode.Crown);
            Spinner p = Player, ai = AI(AIType.aggresive);
            p.touchBegan = dragging;
            p.rb.velocity = new Vector3(12f, 0f, 0f);
            ai.rb.velocity = new Vector3(-10f, 0f, 0f);
            Touch(p, ai.gameObject, new Vector3(-1f, 0f, 0f), relativeSpeed);
            Assert.Equal(shatters, ai.isBroken);
        }
    }

    [Fact]
    public void PushGrowsWithExperienceDifference()
    {
        Play.Start();
        Spinner p = Player, ai = AI(AIType.defansive);
        ai.experience = 10;
        Touch(p, ai.gameObject, new Vector3(-1f, 0f, 0f));
        // The defender has more experience, so the push on it shrinks from 8 to 7.5: 0 - 7.5 *
        // (-1).
        Near(new Vector3(7.5f, 0f, 0f), ai.rb.velocity);
        Touch(ai, p.gameObject, new Vector3(1f, 0f, 0f));
        // The player still had its launch velocity (0, 9, 30), and the push grows to 8.5: 0 - 8.5
        // * 1 gives -8.5 on x.
        Near(new Vector3(-8.5f, 9f, 30f), p.rb.velocity);
    }

    [Fact]
    public void ChangeAITypeSetsSpeedByBaseType()
    {
        Play.Start();
        foreach (AIType baseType in new[] { AIType.aggresive, AIType.offansive, AIType.center })
        {
            Spinner ai = AI(baseType);
            var seen = new HashSet<AIType>();
            // Forty random changes are enough to see all four types, and after each one the speed
            // must match the expected value for the AI's base type.
            for (int i = 0; i < 40; i++)
            {
                ai.ChangeAIType();
                seen.Add(ai.aiType);
                float expected = ai.aiType switch
                {
                    AIType.offansive => baseType == AIType.aggresive ? ai.baseSpeed / 2f : ai.baseSpeed,
                    AIType.center => baseType == AIType.aggresive ? 5.6f : ai.baseSpeed,
                    _ => baseType == AIType.aggresive ? ai.baseSpeed : ai.baseSpeed * 2f,
                };
                Assert.Equal(expected, ai.speed, 3);
            }
            // Four distinct types must appear among the forty tries.
            Assert.Equal(4, seen.Count);
        }
    }

    [Fact]
    public void UpdateExpStopsGrowingAtTheCap()
    {
        Play.Start();
        for (int i = 0; i < 5; i++)
        {
            Player.UpdateExp();
        }
        Assert.Equal(5, Player.experience);
        // The scale 3.8416 is 1.4^4 and the camera factor 1.4641 is 1.1^4, so five calls give only
        // four growth steps.
        Assert.Equal(3.8416f, Player.transform.localScale.x, 3);
        Assert.Equal(39.93f * 1.4641f, Game.vCam.GetCinemachineComponent<CinemachineFramingTransposer>().m_CameraDistance, 2);
    }

    [Fact]
    public void CheckReviveChoosesTheCanvas()
    {
        AdsManager Ads() => Singleton<AdsManager>.Instance;
        var cases = new (Action setup, string canvas)[]
        {
            (() => PlayerPrefs.SetInt("removeAds", 1), "free revive"),
            (() => PlayerPrefs.SetInt("isVIP", 1), "free revive"),
            (() => Ads().rewardedReady = true, "revive"),
            (() => { Ads().rewardedReady = true; Settings.normalModeRevive = false; }, "death"),
            (() => { Ads().rewardedReady = true; Settings.normalModeRevive = false; Singleton<TournamentManager>.Instance.isTournamentMatch = true; }, "revive"),
            (() => { Ads().rewardedReady = true; Singleton<ProgressManager>.Instance.canReviveInGame = false; }, "death"),
            (() => { PlayerPrefs.SetInt("isVIP", 1); Settings.useRevive = false; }, "death"),
            (() => { Ads().showRevive = true; Application.platform = RuntimePlatform.Android; }, "video"),
        };
        // Each case starts a fresh match and sets one condition before the player falls.
        foreach (var (setup, canvas) in cases)
        {
            Play.Start();
            setup();
            Touch(Player, Scene.ground, new Vector3(0f, 1f, 0f));
            // The active objects are mapped to a label, and "video" means neither the revive
            // canvas nor the death canvas is shown.
            string shown = Menu.reviveCanvas.activeSelf ? (Menu.freeRevive.activeSelf ? "free revive" : "revive") : Menu.playerDiesInstantCanvas.activeSelf ? "death" : "video";
            Assert.Equal(canvas, shown);
            Assert.Equal("8", Menu.reviveCanvas.activeSelf ? Menu.reviveRankText.text : Ads().spinnerRank.ToString());
        }
    }
}
