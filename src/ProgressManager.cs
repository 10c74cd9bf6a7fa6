using UnityEngine;
//! ProgressManager Class
public class ProgressManager : Singleton<ProgressManager>
{
    #region fields
    public bool canReviveInGame = true;
    #endregion
    #region BasicRegion
    /// <summary>
    /// Adds the match's win (1 or 0) and kills to the saved totals.
    /// </summary>
    public void SetEndGameProgress(int win, int kills)
    {
        PlayerPrefs.SetInt("wins", PlayerPrefs.GetInt("wins") + win);
        PlayerPrefs.SetInt("kills", PlayerPrefs.GetInt("kills") + kills);
    }
    #endregion
}
