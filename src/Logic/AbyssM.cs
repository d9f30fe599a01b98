/*
 * Answers abyss queries from the abyss_instance rows and the player's highest step. Layers lists
 * the distinct belong values in row order. FightedLayers lists those with a step at or below
 * MaxStep. CurrLayer picks the last fought layer, or the first layer if none has been fought.
 */
using System.Collections.Generic;

namespace Logic
{
    /// <summary>
    /// 深渊：abyss_instance 表一行一层（step），belong 是层所在的区域；玩家打到的最高层在 abyss_step
    /// </summary>
    public static class AbyssM
    {
        public static int MaxStep
        {
            get { return ME.user == null ? 0 : ME.user.Query<int>("abyss_step"); }
        }

        static List<IRow> Rows
        {
            get { return GameConfig_abyss_instance.instance == null ? new List<IRow>() : GameConfig_abyss_instance.instance.Values; }
        }

        // 开放了：等级够第一层
        public static bool Enable
        {
            // Entry is gated by the first row's level, and an empty table disables the abyss.
            get { return Rows.Count > 0 && ME.user.Query<int>("level") >= Rows[0].Query<int>("level"); }
        }

        public static List<string> Layers
        {
            get
            {
                List<string> ret = new List<string>();
                foreach (IRow row in Rows)
                    if (!ret.Contains(row.Query<string>("belong")))
                        ret.Add(row.Query<string>("belong"));
                return ret;
            }
        }

        public static List<string> FightedLayers
        {
            get
            {
                List<string> ret = new List<string>();
                foreach (IRow row in Rows)
                    if (row.Query<int>("step") <= MaxStep && !ret.Contains(row.Query<string>("belong")))
                        ret.Add(row.Query<string>("belong"));
                return ret;
            }
        }

        public static string CurrLayer
        {
            get
            {
                List<string> fighted = FightedLayers;
                // Returns an empty string only when the table has no rows.
                return fighted.Count > 0 ? fighted[fighted.Count - 1] : (Layers.Count > 0 ? Layers[0] : string.Empty);
            }
        }

        public static string FindDesc(int step)
        {
            IRow row = GameConfig_abyss_instance.instance == null ? null : GameConfig_abyss_instance.instance.FindByKey("step", step);
            return row == null ? string.Empty : row.Query<string>("desc");
        }
    }
}
