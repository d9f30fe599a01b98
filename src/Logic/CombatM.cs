/*
 * Holds state for the current battle: a Dbase with the stage and the flee flag, a map from rid to
 * fighter controller, and the rid of the fighter waiting for player input. Fighter lookups go
 * through GetFighter, which returns null for a null or unknown rid. Two fighters are allies when
 * their combat_side values match.
 */
using System.Collections.Generic;

namespace Logic
{
    /// <summary>
    /// 战斗：当前战斗的数据在 dbase（stage 战斗类型，flee_enable 为 1 时可以逃跑），
    /// 战斗者的阵营在各自的 combat_side；战斗中的动作通知 eventAction。
    /// 战斗的状态（fighters、inputFor）是替身：战斗引擎（谁出手、一回合做什么）不在任何文件里，也没有消息开始一场战斗
    /// </summary>
    public static class CombatM
    {
        public delegate void ActionHook(string action, object para);

        public static event ActionHook eventAction;
        public static Dbase dbase = new Dbase();
        public static bool EnableAutoCombat;

        public static string Stage
        {
            // Gives an empty string when no stage is set.
            get { return dbase.Query<string>("stage", string.Empty); }
        }

        // 这场战斗的战斗者：rid → 各自的控制器
        public static Dictionary<string, FighterController> fighters = new Dictionary<string, FighterController>();
        // 等玩家下指令的战斗者的 rid
        public static string inputFor = string.Empty;

        public static Property GetFighter(string rid)
        {
            FighterController controller;
            return rid != null && fighters.TryGetValue(rid, out controller) ? controller.fighter : null;
        }

        // 等玩家下指令的战斗者，没有时为 null
        public static Property GetInputFor()
        {
            return GetFighter(inputFor);
        }

        public static bool IsFleeEnable()
        {
            // Only the exact value 1 allows fleeing. A missing flag reads as 0.
            return dbase.Query("flee_enable", 0) == 1;
        }

        public static bool IsAlly(Property a, Property b)
        {
            // Two fighters that both lack combat_side both read 0, so they count as allies.
            return a.Query<int>("combat_side") == b.Query<int>("combat_side");
        }
    }
}
