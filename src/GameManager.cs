using UnityEngine;
using Cinemachine;
using System.Collections;
using System;
using MoreMountains.NiceVibrations;
//! GameManager Class
public class GameManager : Singleton<GameManager>
{
    #region enums
    public enum GameMode { BattleRoyale, Crown };
    /// <summary>
    /// menu is the state before the match; the player's PlaySpinner sets inGame.
    /// </summary>
    public enum GameState { menu, inGame, endGame };
    #endregion
    #region fields
    public GameMode gameMode;
    public GameState gameState = GameState.menu;
    public GameObject spinnerPrefab;
    public GameObject plusOne;
    public CinemachineVirtualCamera vCam;
    /// <summary>
    /// The player starts at the first point and one AI at each of the others.
    /// </summary>
    public Transform[] spawnPoints;
    public string playerName = "You";
    public Color playerColor = new Color(0.2f, 0.6f, 1f);
    public string[] aiNames = { "Blaze", "Storm", "Viper", "Titan", "Nova", "Rex", "Orbit" };
    public Color[] aiColors = { new Color(1f, 0.3f, 0.3f), new Color(1f, 0.8f, 0.2f), new Color(0.4f, 1f, 0.4f), new Color(0.8f, 0.4f, 1f) };
    public Spinner.AIType[] aiTypes = { Spinner.AIType.aggresive, Spinner.AIType.offansive, Spinner.AIType.defansive, Spinner.AIType.clumpsy, Spinner.AIType.aggresive2, Spinner.AIType.center };
    /// <summary>
    /// Seconds before a broken player comes back in Crown mode.
    /// </summary>
    public float reSpawnCountDown = 3f;
    #endregion
    #region BasicRegion
    /// <summary>
    /// Starts the match when the scene starts: the player at the first spawn point and the AIs at
    /// the others, a target for every AI that Init left without one, then the player's launch. The
    /// AIs start themselves 3 s after Init.
    /// </summary>
    void Start()
    {
        SpawnPlayer(false, 1f, 0);
        for (int i = 1; i < spawnPoints.Length; i++)
        {
            SpawnAI(spawnPoints[i].position, aiNames[(i - 1) % aiNames.Length], Spinner.ControllerType.AI, aiTypes[(i - 1) % aiTypes.Length], aiColors[(i - 1) % aiColors.Length], false);
        }
        foreach (GameObject p in Singleton<PlayersManager>.Instance.players)
        {
            Spinner s = p.GetComponent<Spinner>();
            if (s.controllerType == Spinner.ControllerType.AI && s.target == null)
            {
                s.PickATarget();
            }
        }
        Spinner player = Singleton<PlayersManager>.Instance.currentPlayer.GetComponent<Spinner>();
        player.PlaySpinner();
        player.StartForce();
    }
    public void SpawnAI(Vector3 pos, string name, Spinner.ControllerType cType, Spinner.AIType aType, Color color, bool move)
    {
        Spawn(pos).Init(name, cType, aType, pos, color, move);
    }
    public void SpawnPlayer(bool move, float speedMultipier, int spawnPoint)
    {
        Vector3 pos = spawnPoints[spawnPoint].position;
        Spinner player = Spawn(pos);
        player.speedMultipier = speedMultipier;
        Singleton<PlayersManager>.Instance.currentPlayer = player.gameObject;
        player.Init(playerName, Spinner.ControllerType.player, Spinner.AIType.aggresive, pos, playerColor, move);
    }
    /// <summary>
    /// A new spinner from the prefab, in the match.
    /// </summary>
    Spinner Spawn(Vector3 pos)
    {
        GameObject spinner = Instantiate(spinnerPrefab, pos, Quaternion.identity);
        Singleton<PlayersManager>.Instance.players.Add(spinner);
        return spinner.GetComponent<Spinner>();
    }
    public void ReSpawnCountDown(Action onCountDownEnd)
    {
        StartCoroutine(CountDown(onCountDownEnd));
    }
    IEnumerator CountDown(Action onCountDownEnd)
    {
        yield return new WaitForSeconds(reSpawnCountDown);
        onCountDownEnd();
    }
    /// <summary>
    /// The player has won: every spinner stops and the win is saved.
    /// </summary>
    public void EndMatch()
    {
        gameState = GameState.endGame;
        Singleton<PlayersManager>.Instance.StopAllPlayers();
        Singleton<ProgressManager>.Instance.SetEndGameProgress(1, Singleton<MenuManager>.Instance.KillCount);
        Singleton<MenuManager>.Instance.CloseInGameCanvas();
    }
    public void Vibrate(HapticTypes type)
    {
        MMVibrationManager.Haptic(type);
    }
    /// <summary>
    /// The haptic when the player's rage starts.
    /// </summary>
    public void RemoteHaptic()
    {
        Vibrate(HapticTypes.HeavyImpact);
    }
    #endregion
}
