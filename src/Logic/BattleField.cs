/*
 * Looks up per-fighter battle data at stage/rid, and the property bonus, in a static Dbase. Init
 * swaps in an empty Dbase to drop data from an earlier battle.
 */
using Logic.LPC;

namespace Logic
{
    /// <summary>
    /// 战场：战斗开始和结束时各方的数据（经验、金钱……），和属性战宠的奖励；
    /// 服务器在 battlefield 下送来：start/rid、end/rid、property_bonus
    /// </summary>
    public static class BattleField
    {
        public static Dbase dbase = new Dbase();

        public static void Init()
        {
            dbase = new Dbase();
        }

        public static LPCValue GetFighterInfo(string stage, Property fighter)
        {
            return dbase.Query(stage + "/" + fighter.GetRid());
        }

        public static LPCValue GetPropertyBonus()
        {
            return dbase.Query("property_bonus");
        }
    }
}
