using UnityEngine;
//! Crown Class
public class Crown : MonoBehaviour
{
    #region fields
    public static Crown current;
    public bool hasOwner = false;
    public Spinner king;
    #endregion
    #region BasicRegion
    void Awake()
    {
        current = this;
    }
    #endregion
    #region col/trigger
    /// <summary>
    /// The first spinner to touch the free crown becomes king and carries it on its crownRoot.
    /// </summary>
    void OnTriggerEnter(Collider other)
    {
        Spinner s = other.GetComponent<Spinner>();
        if (!hasOwner && s != null)
        {
            hasOwner = true;
            king = s;
            s.hasCrown = true;
            transform.SetParent(s.crownRoot);
            transform.position = s.crownRoot.position;
        }
    }
    #endregion
}
