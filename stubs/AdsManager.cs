// Stand-in for the game's bridge to an ad network, which is not rebuilt: no ad is ever loaded here,
// so no rewarded ad is ready unless a test says so, and a request only logs.
using System;
using UnityEngine;

public class AdsManager : Singleton<AdsManager>
{
    public bool showRevive;
    public string killername;
    public int spinnerRank;
    /// <summary>
    /// Only a test sets this.
    /// </summary>
    public bool rewardedReady;

    public bool IsRewardedReady() => rewardedReady;

    public void ShowRewarded(string placement, bool first, Action onRewarded, bool second, bool third, bool revive, bool win)
    {
        Debug.Log("Rewarded video requested (revive " + revive + ", win " + win + "): no ad network here");
    }
}
