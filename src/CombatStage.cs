/*
 * Declares CombatStage with empty property and function regions and no members.
 */
using UnityEngine;

public class CombatStage
{
    #region property
    #endregion
    #region func
    #endregion
}
