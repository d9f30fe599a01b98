/*
 * Keeps a static instance that points at the live report window, and clears it on destroy only if
 * it is still this one.
 */
using UnityEngine;

/// <summary>
/// 副本战报的确认界面：它开着时不打开抽奖
/// </summary>
public class ComfirmReport : MonoBehaviour
{
    public static ComfirmReport instance;

    void Awake()
    {
        instance = this;
    }

    void OnDestroy()
    {
        if (instance == this)
        {
            instance = null;
        }
    }
}
