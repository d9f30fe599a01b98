/*
 * A click passes this icon's rid to the current PlayerSelector, which stores it and raises
 * playerSelected.
 */
using UnityEngine;

/// <summary>
/// 选人条上的一个头像
/// </summary>
public class PlayerSelectorIcon : MonoBehaviour
{
    public string rid;

    void OnClick()
    {
        if (PlayerSelector.singleton != null)
            PlayerSelector.singleton.SelectRid(rid);
    }
}
