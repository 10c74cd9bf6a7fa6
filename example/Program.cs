// The host's part for a console run: it builds the scene, runs frames of 0.02 s for up to 60 s while
// the player drags toward the nearest spinner, and reports the contacts that the physics engine
// would, among the spinners still in the match.
using System;
using System.Collections.Generic;
using UnityEngine;

public static class Program
{
    /// <summary>
    /// Fifty frames make a second, which is why Drag tests frame % 50 to act once per second.
    /// </summary>
    const float Dt = 0.02f;
    /// <summary>
    /// Pairs, in players order, that overlapped at the last check; a pair gets contacts only on the
    /// check where it starts to overlap, and it leaves the set once apart, so a later meeting
    /// counts again.
    /// </summary>
    static readonly HashSet<(Spinner, Spinner)> touching = new HashSet<(Spinner, Spinner)>();

    public static void Main(string[] args)
    {
        var mode = args.Length > 0 && args[0] == "crown" ? GameManager.GameMode.Crown : GameManager.GameMode.BattleRoyale;
        // A fixed seed makes every Random.Range draw repeat from run to run.
        UnityEngine.Random.InitState(7);
        Scene.Build(mode);
        GameManager game = Singleton<GameManager>.Instance;
        PlayersManager players = Singleton<PlayersManager>.Instance;
        MenuManager menu = Singleton<MenuManager>.Instance;
        // The first step runs GameManager's Start, which spawns the spinners, so players is filled
        // only after it; Step lists its behaviours before any Start runs, so the new spinners get
        // any Start of their own on the next step.
        Host.Step(Dt);
        Console.WriteLine(mode + " match");
        foreach (GameObject p in players.players)
        {
            Spinner s = p.GetComponent<Spinner>();
            Console.WriteLine($"  {s._name,-6} {(s.controllerType == Spinner.ControllerType.player ? "player" : s.aiType.ToString()),-10} speed {s.speed:F2}");
        }
        int frame = 1;
        int reported = 0;
        // Ends after 60 s of frames, or as soon as a step leaves gameState other than inGame, as
        // EndMatch does with endGame.
        for (; frame * Dt < 60f && game.gameState == GameManager.GameState.inGame; frame++)
        {
            Drag(players, frame);
            Host.Step(Dt);
            ReportContacts(players);
            // reported counts the spinnerChunks entries already printed, so each spinner that left
            // since the last frame is printed once, in the order it left.
            for (; reported < players.spinnerChunks.Count; reported++)
            {
                Spinner s = players.spinnerChunks[reported].GetComponent<Spinner>();
                Console.WriteLine($"{frame * Dt,6:F2}s  {s._name} out, rank {s.rank}, killer {(s.killer != null ? s.killer._name : "none")}");
            }
        }
        Console.WriteLine($"after {frame * Dt:F2}s: state {game.gameState}, player kills {menu.KillCount}");
        if (menu.playerDiesInstantCanvas.activeSelf)
        {
            Console.WriteLine($"death canvas: killer {menu.killerText.text}, rank {menu.rankText.text}");
        }
    }

    /// <summary>
    /// Each second the player lets go for a frame, presses at the screen's centre, then drags away
    /// from the nearest spinner, which sends it toward that spinner.
    /// </summary>
    static void Drag(PlayersManager players, int frame)
    {
        var centre = new Vector3(Screen.width / 2f, Screen.height / 2f, 0f);
        // The button is up on frames 50, 100, 150 and so on, and held on all others.
        Input.mouseButtons[0] = frame % 50 != 0;
        Input.mousePosition = centre;
        Spinner player = players.currentPlayer.GetComponent<Spinner>();
        Spinner nearest = null;
        foreach (GameObject p in players.players)
        {
            Spinner s = p.GetComponent<Spinner>();
            if (s != player && (nearest == null || Flat(s.spinner.position - player.spinner.position).magnitude < Flat(nearest.spinner.position - player.spinner.position).magnitude))
            {
                nearest = s;
            }
        }
        // On frames 50 and 51, and each 50 after, the mouse stays at the centre: released there,
        // then pressed there, so the drag from frame 52 on starts at the centre.
        if (frame % 50 > 1 && nearest != null)
        {
            Vector3 toward = Flat(nearest.spinner.position - player.spinner.position).normalized;
            // World x maps to screen x and world z to screen y, 200 px away from the target: a
            // target straight along +z gives toward (0, 0, 1) and a mouse at (540, 760).
            Input.mousePosition = centre - new Vector3(toward.x, toward.z, 0f) * 200f;
        }
    }

    static void ReportContacts(PlayersManager players)
    {
        // A snapshot, because a Contact handler may break a spinner and move it out of players
        // while these loops run.
        var live = new List<Spinner>();
        players.players.ForEach(p => live.Add(p.GetComponent<Spinner>()));
        for (int i = 0; i < live.Count; i++)
        {
            for (int j = i + 1; j < live.Count; j++)
            {
                Spinner a = live[i], b = live[j];
                Vector3 apart = Flat(a.spinner.position - b.spinner.position);
                // With the prefab's radius 1 at scale 1, two spinners touch when their centres are
                // under 2 apart: 1.9 sends contacts, 2.0 clears the pair.
                if (apart.magnitude >= Radius(a) + Radius(b))
                {
                    touching.Remove((a, b));
                }
                else if (touching.Add((a, b)) && !a.isBroken && !b.isBroken)
                {
                    Vector3 normal = apart.normalized;
                    Vector3 point = b.spinner.position + normal * Radius(b);
                    Contact(a, b.gameObject, point, normal, a.rb.velocity - b.rb.velocity);
                    Contact(b, a.gameObject, point, normal * -1f, b.rb.velocity - a.rb.velocity);
                }
            }
        }
        foreach (Spinner s in live)
        {
            // Beyond 25 from the origin counts as hitting the ground, sent on every check while
            // outside, not only the first; the else keeps such a spinner from taking the crown on
            // that check.
            if (!s.isBroken && Flat(s.spinner.position).magnitude > Scene.ArenaRadius)
            {
                Contact(s, Scene.ground, s.spinner.position, new Vector3(0f, 1f, 0f), s.rb.velocity);
            }
            else if (Crown.current != null && !Crown.current.hasOwner && Flat(s.spinner.position - Crown.current.transform.position).magnitude < Radius(s) + 0.5f)
            {
                Crown.current.gameObject.SendMessage("OnTriggerEnter", s.sphere);
            }
        }
    }

    static void Contact(Spinner s, GameObject other, Vector3 point, Vector3 normal, Vector3 relativeVelocity)
    {
        s.gameObject.SendMessage("OnCollisionEnter", new Collision { gameObject = other, contacts = new[] { new ContactPoint { point = point, normal = normal } }, relativeVelocity = relativeVelocity });
    }

    /// <summary>
    /// Contacts are found on the ground plane; height is left out.
    /// </summary>
    static Vector3 Flat(Vector3 d)
    {
        return new Vector3(d.x, 0f, d.z);
    }

    static float Radius(Spinner s)
    {
        return s.sphere.radius * s.transform.localScale.x;
    }
}
