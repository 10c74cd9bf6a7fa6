/*
 * Records the most recently awakened Arena as Arena.current and holds the crown's spot.
 */
using UnityEngine;
//! Arena Class
public class Arena : MonoBehaviour
{
    #region fields
    public static Arena current;
    public Transform crownPosition;
    #endregion
    #region BasicRegion
    void Awake()
    {
        current = this;
    }
    #endregion
}
