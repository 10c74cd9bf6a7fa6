/*
 * Tracks spinners inside the hill's trigger: entering adds a spinner to onTopSpinners and sets its
 * onTopOfTheHill, leaving undoes both, and Awake makes this Hill.current.
 */
using UnityEngine;
using System.Collections.Generic;
//! Hill Class
public class Hill : MonoBehaviour
{
    #region fields
    public static Hill current;
    public Transform top;
    public List<Spinner> onTopSpinners = new List<Spinner>();
    #endregion
    #region BasicRegion
    void Awake()
    {
        current = this;
    }
    #endregion
    #region col/trigger
    void OnTriggerEnter(Collider other)
    {
        Spinner s = other.GetComponent<Spinner>();
        if (s != null)
        {
            // A second enter without an exit lists the spinner twice, and one exit removes one
            // entry.
            onTopSpinners.Add(s);
            s.onTopOfTheHill = true;
        }
    }
    void OnTriggerExit(Collider other)
    {
        Spinner s = other.GetComponent<Spinner>();
        if (s != null)
        {
            onTopSpinners.Remove(s);
            s.onTopOfTheHill = false;
        }
    }
    #endregion
}
