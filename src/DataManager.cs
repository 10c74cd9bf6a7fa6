using UnityEngine;
//! DataManager Class
public class DataManager : Singleton<DataManager>
{
    #region BasicRegion
    /// <summary>
    /// The saved purchase flags. Nothing in the game sets them, so they answer unpaid.
    /// </summary>
    public bool GetIsVIP()
    {
        return PlayerPrefs.GetInt("isVIP") == 1;
    }
    public bool GetHasPurchasedRemoveAds()
    {
        return PlayerPrefs.GetInt("removeAds") == 1;
    }
    #endregion
}
