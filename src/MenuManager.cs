/*
 * Switches the match's canvases on and off and writes their texts. Each Open method activates its
 * canvas and then fills its texts, and the revive canvas shows freeRevive only when free is true.
 * KillCount is a plain counter that GameManager.EndMatch saves.
 */
using UnityEngine;
using UnityEngine.UI;
//! MenuManager Class
public class MenuManager : Singleton<MenuManager>
{
    #region fields
    public GameObject inGameCanvas;
    public Image rageFiller;
    public GameObject rageAnimation;
    public GameObject playerDiesInstantCanvas;
    public Text killerText;
    public Text rankText;
    public GameObject reviveCanvas;
    public Text reviveKillerText;
    public Text reviveRankText;
    /// <summary>
    /// Shown on the revive canvas when the revive is offered without a video.
    /// </summary>
    public GameObject freeRevive;
    public int KillCount;
    #endregion
    #region BasicRegion
    public void RageAnimationPlay()
    {
        rageAnimation.SetActive(true);
    }
    public void RageAnimationStop()
    {
        rageAnimation.SetActive(false);
    }
    public void CloseInGameCanvas()
    {
        inGameCanvas.SetActive(false);
    }
    public void OpenPlayerDiesInstantCanvas(string killer, string rank)
    {
        playerDiesInstantCanvas.SetActive(true);
        killerText.text = killer;
        rankText.text = rank;
    }
    public void ClosePlayerDiesInstantCanvas()
    {
        playerDiesInstantCanvas.SetActive(false);
    }
    public void OpenReviveCanvas(string killer, int rank, bool free = false)
    {
        reviveCanvas.SetActive(true);
        reviveKillerText.text = killer;
        // The rank is an int written as its digits, 3 giving "3", while the death canvas takes its
        // rank already as text.
        reviveRankText.text = rank.ToString();
        freeRevive.SetActive(free);
    }
    #endregion
}
