/*
 * Opens a full-screen panel and fills it once the prefab arrives. The bonus label joins the name
 * and amount of each key in the index-th moor_bonus mapping. The progress label lists each moor
 * chapter with its progress over its sub-instance count. Closing destroys the panel before onClose
 * runs.
 */
using System.Collections.Generic;
using UnityEngine;
using Logic;
using Logic.LPC;

/// <summary>
/// 野外探险进度面板：服务器给的第 index 份探险奖励（moor_bonus）和各野外章节的探险进度；关闭时调 onClose
/// </summary>
public class InstanceMoorProgress : MonoBehaviour
{
    public delegate void CloseHandler();

    public UILabel bonus;
    public UILabel progress;
    public CButton closeBtn;

    public static void ShowMoorProgress(int index, CloseHandler onClose)
    {
        FullScreenUICtr.Open("prefabs/pathing/InstanceMoorProgress", prefab =>
        {
            GameObject go = GameObjectLoader.Instantiate(prefab, FullScreenHardPoint.instance.transform);
            InstanceMoorProgress ui = go.GetComponent<InstanceMoorProgress>();
            LPCValue all = ME.user.Query("moor_bonus");
            List<string> lines = new List<string>();
            // An out-of-range index or a non-mapping entry leaves the bonus label empty. A mapping
            // with two rewards shows two name+amount pairs separated by a space.
            if (all != null && all.IsArray && index < all.AsArray.Count && all.AsArray[index].IsMapping)
                foreach (string key in all.AsArray[index].AsMapping.Keys)
                    lines.Add(string.Format("{0}+{1}", RewardM.GetTargetName(key), all.AsArray[index].AsMapping[key].AsInt));
            ui.bonus.text = string.Join(" ", lines.ToArray());
            lines.Clear();
            foreach (IRow row in GameConfig_moor.instance.Values)
                lines.Add(string.Format("{0} {1}/{2}", row.Query<string>("chapter"), InstanceM.GetMoorInstanceProgress(row.Query<int>("order")),
                    InstanceM.GetMoorSubInstanceNum(row.Query<string>("chapter"))));
            ui.progress.text = string.Join("\n", lines.ToArray());
            ui.closeBtn.ClickHandler += delegate
            {
                Destroy(go);
                if (onClose != null) onClose();
            };
        });
    }
}
