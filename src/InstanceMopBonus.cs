/*
 * Rebuilds a grid with one InstanceMopBonusContent for each element of the gamble list's mop_bonus
 * array. Start defers the first build through Scheduler.Call.
 */
using Logic;
using Logic.LPC;
using UnityEngine;

/// <summary>
/// 扫荡后抽奖界面上的扫荡奖励：抽奖列表里的 mop_bonus，一项一个 InstanceMopBonusContent
/// </summary>
public class InstanceMopBonus : MonoBehaviour
{
    public InstanceMopBonusContent contentPrefab;
    public UIGrid grid;

    void Start()
    {
        Scheduler.Call(Show);
    }

    public void Show()
    {
        foreach (Transform t in grid.transform)
        {
            Destroy(t.gameObject);
        }
        // Destroy only takes effect at the end of the frame, so the children are detached now to
        // keep Reposition from laying out the old entries.
        grid.transform.DetachChildren();
        LPCValue list = InstanceM.GetGambleList().AsMapping["mop_bonus"];
        if (list == null || !list.IsArray)
        {
            return;
        }
        foreach (LPCValue v in list.AsArray.Values)
        {
            NGUITools.AddChild(grid.gameObject, contentPrefab.gameObject).GetComponent<InstanceMopBonusContent>().SetBonus(v.AsMapping);
        }
        grid.Reposition();
    }
}
