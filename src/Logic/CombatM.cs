namespace Logic
{
    /// <summary>
    /// 战斗：当前战斗的数据在 dbase（stage 战斗类型、input_for 轮到谁操作、no_flee 不能逃跑），
    /// 战斗者的阵营在各自的 combat_side；战斗中的动作通知 eventAction
    /// </summary>
    public static class CombatM
    {
        public delegate void ActionHook(string action, object para);

        public static event ActionHook eventAction;
        public static Dbase dbase = new Dbase();
        public static bool EnableAutoCombat;

        public static string Stage
        {
            get { return dbase.Query<string>("stage", string.Empty); }
        }

        public static Property GetFighter(string rid)
        {
            return Rid.FindObjectByRid(rid);
        }

        public static Property GetInputFor()
        {
            return Rid.FindObjectByRid(dbase.Query<string>("input_for"));
        }

        public static bool IsAlly(Property a, Property b)
        {
            return a.Query<int>("combat_side") == b.Query<int>("combat_side");
        }

        public static bool IsFleeEnable()
        {
            return dbase.Query<int>("no_flee") == 0;
        }
    }
}
