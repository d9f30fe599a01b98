/*
 * Keeps hint tables that map a chapter or layer name to a list of hint kinds, and refreshes the
 * hell table. CheckHellHint visits each distinct belong value of the devil_instance rows, and
 * CheckAbyssBonus visits each abyss layer. Both build a fresh InstancePanel_Data and pass it to
 * Mark, so devil and abyss entries share hintsOnHell. Mark stores one BONUS flag when any round
 * has a passed but unclaimed bonus.
 */
using System.Collections.Generic;
using Logic;

/// <summary>
/// 世界地图上的提示：每张分图 章节 → 提示种类列表
/// </summary>
public static class HintM
{
    public static class HINT_FLAG
    {
        public const int BONUS = 3;
        public const int ATTR = 5;
    }

    public static Dictionary<string, List<int>> hintsOnMainline = new Dictionary<string, List<int>>();
    public static Dictionary<string, List<int>> hintsOnMoor = new Dictionary<string, List<int>>();
    public static Dictionary<string, List<int>> hintsOnHell = new Dictionary<string, List<int>>();

    static void Mark(Dictionary<string, List<int>> hints, string name, InstancePanel_Data data)
    {
        // The old entry is removed first, so a chapter whose bonuses are all claimed ends with no
        // entry instead of a stale one.
        hints.Remove(name);
        foreach (InstanceMapRound r in data.rounds)
            if (r.CanRecvBouns())
            {
                hints[name] = new List<int> { HINT_FLAG.BONUS };
                return;
            }
    }

    // 宝典厅里有没领的奖励
    public static void CheckHellHint()
    {
        if (GameConfig_devil_instance.instance == null)
            return;
        List<string> done = new List<string>();
        foreach (IRow row in GameConfig_devil_instance.instance.Values)
        {
            string belong = row.Query<string>("belong");
            if (done.Contains(belong))
                continue;
            done.Add(belong);
            Mark(hintsOnHell, belong, new InstancePanel_Data(belong, InstanceM.InstanceType.DEMONCITY));
        }
    }

    // 深渊里有没领的奖励
    public static void CheckAbyssBonus()
    {
        foreach (string layer in AbyssM.Layers)
            Mark(hintsOnHell, layer, new InstancePanel_Data(layer, InstanceM.InstanceType.ABYSS));
    }
}
