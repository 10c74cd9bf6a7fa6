/*
 * A scene singleton holding one flag, isTournamentMatch, which starts false.
 */
using UnityEngine;
//! TournamentManager Class
public class TournamentManager : Singleton<TournamentManager>
{
    #region fields
    public bool isTournamentMatch = false;
    #endregion
}
