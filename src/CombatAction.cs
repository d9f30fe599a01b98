/*
 * Declares CombatAction with empty property and function regions and no members.
 */
using UnityEngine;

public class CombatAction
{
    #region property

    #endregion
    #region func

    #endregion
}
