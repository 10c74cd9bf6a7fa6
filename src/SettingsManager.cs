using UnityEngine;
//! SettingsManager Class
public class SettingsManager : Singleton<SettingsManager>
{
    #region fields
    public bool physicsChange = false;
    public bool rageOn = true;
    public float rageSpeed = 1.5f;
    public float rageForce = 1.5f;
    public bool useRevive = true;
    public bool normalModeRevive = true;
    #endregion
    #region BasicRegion
    /// <summary>
    /// One of the four ids that Spinner.ChangeAIType handles, 0 to 3.
    /// </summary>
    public int GetRandomAITYPE()
    {
        return Random.Range(0, 4);
    }
    #endregion
}
