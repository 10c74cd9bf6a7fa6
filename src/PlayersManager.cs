using UnityEngine;
using System.Collections.Generic;
//! PlayersManager Class
public class PlayersManager : Singleton<PlayersManager>
{
    #region fields
    /// <summary>
    /// Spinners still in the match; Break moves a spinner from here to spinnerChunks.
    /// </summary>
    public List<GameObject> players = new List<GameObject>();
    public List<GameObject> spinnerChunks = new List<GameObject>();
    public GameObject currentPlayer;
    public GameObject rageNuke;
    public GameObject rageFireTrail;
    #endregion
    #region BasicRegion
    /// <summary>
    /// Nothing else drives the spinners: Update and FixedUpdate hand each frame on to them.
    /// </summary>
    void Update()
    {
        foreach (GameObject p in players)
        {
            p.GetComponent<Spinner>().SpinnerUpdate();
        }
    }
    void FixedUpdate()
    {
        foreach (GameObject p in players)
        {
            p.GetComponent<Spinner>().SpinnerFixedUpdate();
        }
    }
    public void StopAllPlayers()
    {
        foreach (GameObject p in players)
        {
            p.GetComponent<Spinner>().StopSpinner();
        }
    }
    /// <summary>
    /// Each AI still in the match that was chasing the fallen spinner picks a new target.
    /// </summary>
    public void SendPickATargetMessage(Transform fallen)
    {
        foreach (GameObject p in players)
        {
            Spinner s = p.GetComponent<Spinner>();
            if (s.controllerType == Spinner.ControllerType.AI && s.target == fallen)
            {
                s.PickATarget();
            }
        }
    }
    #endregion
}
