/*
 * One round on an instance panel, built either from an instance row looked up by name or from a
 * devil or abyss row looked up by step. Both constructors end with LoadBonus, which fills
 * RoundBonusID with the player's flags for each progress id. The status, bonus count and mop-up
 * queries all read those flags. Extra parses the row's dbase again on each access to supply the
 * icon, the mop-up limit and the costs.
 */
using System.Collections.Generic;
using Logic;
using Logic.LPC;

/// <summary>
/// 副本面板上的一关。关卡的各个进度（普通、困难……）是 instance_final_bonus 表的行，
/// 玩家的进度在 ins_bonus 数组：第 id-1 个数的第1位是通过了，第2位是领过奖励了。
/// 宝典厅、深渊这样按层排的关卡 step 是层数，普通关卡 step 为 -1。
/// </summary>
public class InstanceMapRound
{
    /// <summary>
    /// Bits of one ins_bonus value: status 1 is passed and unclaimed, and 3 is passed and claimed.
    /// </summary>
    public const int PASSED = 0x1;
    public const int RECEIVED = 0x2;

    public int index;
    /// <summary>
    /// Any value other than -1 makes EnterEnable return true without the checks below.
    /// </summary>
    public int step = -1;
    public virtual string Title { get; set; } = string.Empty;
    public virtual int Level { get; set; }
    public virtual int Icon { get; set; }
    public string PanelIconPath = string.Empty;
    public string Texture = string.Empty;
    public virtual int Vigor { get; set; }
    // 进度id → 进度状态
    public Dictionary<int, int> RoundBonusID = new Dictionary<int, int>();
    protected string cn = string.Empty;

    public InstanceMapRound()
    {
    }

    // 章节里的一个普通关卡
    public InstanceMapRound(string cn, int index)
    {
        this.index = index;
        this.cn = cn;
        IRow row = GameConfig_instance.FindByName(cn);
        if (row != null)
        {
            Title = InstanceM.GetOriginalName(cn);
            Level = row.Query<int>("request_level");
            Vigor = row.Query<int>("vigor");
            PanelIconPath = row.Query<string>("type");
            Texture = row.Query<string>("category");
            // Extra reads through Cn(), so this line must come after cn is assigned above.
            Icon = Extra["icon"] != null ? Extra["icon"].AsInt : 0;
        }
        LoadBonus();
    }

    // 宝典厅（isAbyss 为假）或深渊的一层
    public InstanceMapRound(bool isAbyss, int index, int step)
    {
        this.index = index;
        this.step = step;
        GameConfigBase table = isAbyss ? (GameConfigBase)GameConfig_abyss_instance.instance : GameConfig_devil_instance.instance;
        // A missing table or step leaves the defaults in place and cn empty, and LoadBonus then
        // looks up ids for the empty name.
        IRow row = table == null ? null : table.FindByKey("step", step);
        if (row != null)
        {
            cn = row.Query<string>("name");
            Title = row.Query<string>("title");
            Level = row.Query<int>("level");
            Icon = row.Query<int>("icon");
            Texture = row.Query<string>("texture");
        }
        LoadBonus();
    }

    void LoadBonus()
    {
        RoundBonusID.Clear();
        LPCValue bonus = ME.user == null ? null : ME.user.Query("ins_bonus");
        foreach (int id in InstanceM.GetRoundBonusIDByName(cn))
            RoundBonusID[id] = bonus != null && bonus.IsArray && id - 1 < bonus.AsArray.Count ? bonus.AsArray[id - 1].AsInt : 0;
    }

    public virtual string Cn()
    {
        return cn;
    }

    public string En
    {
        get { return InstanceM.GetInstanceNameEn(Cn()); }
    }

    public string DemonCityRoundCn()
    {
        return Title;
    }

    // 精英关卡（category 为 elite）按精英章节的通关数开启；野外探险的关卡按本章的探险进度（moor_cp，同 isFinishMoor），
    // 节日关卡按 ac_ins_cp（同 AcMopUpEnable）开启
    public virtual bool EnterEnable
    {
        get
        {
            if (step != -1)
                return true;
            if (Texture == "elite")
                return InstanceM.EnableEliteInstance(cn, index);
            // For moor rounds, a progress of 2 opens the rounds at index 0, 1 and 2.
            string chapter = GameConfig_instance.FindByName(cn).Query<string>("belong");
            if (Texture == "moor")
                return index <= InstanceM.GetMoorInstanceProgress(GameConfig_moor.instance.FindByKey("chapter", InstanceM.GetCnNameByEn(chapter)).Query<int>("order"));
            if (Texture == "festival")
                return InstanceM.AcMopUpEnable(index, chapter, InstanceM.InstanceType.FestivalActivity);
            return InstanceM.IsInstanceEnable(cn);
        }
    }

    public int GetSort()
    {
        return InstanceM.GetSortByCn(Cn());
    }

    // 某个进度的状态位
    public bool CheckStatus(string progress, int flag)
    {
        // Uses the flags of the first id whose progress name matches. With status 3 and flag
        // RECEIVED, 3 & 2 == 2 gives true, and an unknown progress gives false.
        foreach (KeyValuePair<int, int> kv in RoundBonusID)
            if (InstanceM.GetRoundProgress(kv.Key) == progress)
                return (kv.Value & flag) == flag;
        return false;
    }

    public bool HasRecvBonus()
    {
        // Needs the RECEIVED bit on every id, and a round with no ids returns false.
        foreach (int v in RoundBonusID.Values)
            if ((v & RECEIVED) == 0)
                return false;
        return RoundBonusID.Count > 0;
    }

    // 通过了还没领的进度奖励
    public int CanRecvBonusNum()
    {
        int n = 0;
        // Counts only ids with status 1. Statuses 0, 2 and 3 are skipped.
        foreach (int v in RoundBonusID.Values)
            if ((v & PASSED) != 0 && (v & RECEIVED) == 0)
                n++;
        return n;
    }

    public bool CanRecvBouns()
    {
        return CanRecvBonusNum() > 0;
    }

    public List<string> GetRoundBonusDesc()
    {
        List<string> ret = new List<string>();
        foreach (int id in RoundBonusID.Keys)
            ret.Add(InstanceM.GetRoundBonusDesc(id));
        return ret;
    }

    // 扫荡：所有进度都通过了才能扫荡；花费和每天次数在关卡的 dbase 里
    public bool MopupEnable
    {
        get
        {
            foreach (int v in RoundBonusID.Values)
                if ((v & PASSED) == 0)
                    return false;
            return RoundBonusID.Count > 0;
        }
    }

    // 关卡行的 dbase（周末关卡这样不经普通构造的子类也按 Cn() 的行读）
    LPCMapping Extra
    {
        get
        {
            // A missing row, or a dbase that does not restore to a mapping, gives an empty
            // mapping, so the key lookups below get null.
            IRow row = GameConfig_instance.FindByName(Cn());
            LPCValue d = row == null ? null : LPCRestoreString.RestoreFromString(row.Query<string>("dbase"));
            return d != null && d.IsMapping ? d.AsMapping : new LPCMapping();
        }
    }

    public int MopupRemain
    {
        // The limit from mopup_times minus the count stored under ins_mop_up/ plus the English
        // name: a limit of 5 with 2 used gives 3.
        get { LPCValue times = Extra["mopup_times"]; return (times != null ? times.AsInt : 0) - ME.user.Query<int>("ins_mop_up/" + En); }
    }

    public LPCArray MopupCost
    {
        get { LPCValue cost = Extra["mopup_cost"]; return cost != null ? cost.AsArray : new LPCArray(); }
    }

    public LPCArray AcMopupCost
    {
        get { LPCValue cost = Extra["ac_mopup_cost"]; return cost != null ? cost.AsArray : new LPCArray(); }
    }

    // 打开了但还没通关的关卡：玩家当前要打的那一关
    public static bool LastCanEnterInstance(string cn)
    {
        return InstanceM.IsInstanceEnable(cn) && !InstanceM.IsInstanceFinished(cn);
    }
}
