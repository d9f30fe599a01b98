namespace Logic
{
    /// <summary>
    /// 战斗：当前战斗的数据在 dbase（stage 战斗类型），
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

        public static bool IsAlly(Property a, Property b)
        {
            return a.Query<int>("combat_side") == b.Query<int>("combat_side");
        }
    }
}
