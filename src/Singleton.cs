using UnityEngine;
//! Singleton Class
public class Singleton<T> : MonoBehaviour where T : MonoBehaviour
{
    #region fields
    static T instance;
    #endregion
    #region BasicRegion
    /// <summary>
    /// The scene's T, found on first use and found again once the kept one is destroyed.
    /// </summary>
    public static T Instance
    {
        get
        {
            if (instance == null)
            {
                instance = FindObjectOfType<T>();
            }
            return instance;
        }
    }
    #endregion
}
