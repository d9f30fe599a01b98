/*
 * Builds the round list of one chapter and answers chapter-level progress and bonus queries over
 * it. Demon city and abyss chapters take the rows of their table whose belong equals the English
 * or cn name. Other chapters take the chapter's instance names, and weekend chapters use
 * InstanceWeekendDay. The counts and group checks all read each round's RoundBonusID flags, and
 * claims are sent through Operation commands.
 */
using System.Collections.Generic;
using Logic;

/// <summary>
/// 副本面板的一章：章节里的关卡和各进度的通关数；宝典厅、深渊按层排
/// </summary>
public class InstancePanel_Data
{
    public string EnName;
    public string CnName;
    public InstanceM.InstanceType type;
    public List<InstanceMapRound> rounds = new List<InstanceMapRound>();

    public InstancePanel_Data(string instance, InstanceM.InstanceType type)
    {
        EnName = instance;
        CnName = InstanceM.GetCnNameByEn(instance);
        this.type = type;
        UpdateRounds();
    }

    public void UpdateRounds()
    {
        // This is a snapshot taken before clearing. With 5 held and 6 rebuilt rounds, the loop
        // below keeps the 5 old objects and adds only the sixth new one. If fewer rounds are
        // rebuilt, the extra old ones are dropped.
        List<InstanceMapRound> held = new List<InstanceMapRound>(rounds);
        rounds.Clear();
        if (type == InstanceM.InstanceType.DEMONCITY || type == InstanceM.InstanceType.ABYSS)
        {
            GameConfigBase table = type == InstanceM.InstanceType.ABYSS ? (GameConfigBase)GameConfig_abyss_instance.instance : GameConfig_devil_instance.instance;
            if (table != null)
                foreach (IRow row in table.Values)
                    if (row.Query<string>("belong") == EnName || row.Query<string>("belong") == CnName)
                        rounds.Add(new InstanceMapRound(type == InstanceM.InstanceType.ABYSS, rounds.Count, row.Query<int>("step")));
        }
        else
            foreach (string cn in InstanceM.GetInstanceNameListByChapter(EnName))
                rounds.Add(type == InstanceM.InstanceType.WEEKEND ? new InstanceWeekendDay(cn, rounds.Count, EnName) : new InstanceMapRound(cn, rounds.Count));
        // 面板上的各关拿着原来的关卡（刷新后查它们的奖励）：原来的关卡换上重读的进度
        for (int i = 0; i < held.Count && i < rounds.Count; i++)
        {
            held[i].RoundBonusID = rounds[i].RoundBonusID;
            rounds[i] = held[i];
        }
    }

    public int RoundCount
    {
        get { return rounds.Count; }
    }

    // 各进度的名字，按 instance_final_bonus 表里的顺序
    List<string> Progresses()
    {
        List<string> ret = new List<string>();
        // Names are collected without duplicates, in the order they are first met while walking
        // the rounds and their ids.
        foreach (InstanceMapRound r in rounds)
            foreach (int id in r.RoundBonusID.Keys)
                if (!ret.Contains(InstanceM.GetRoundProgress(id)))
                    ret.Add(InstanceM.GetRoundProgress(id));
        return ret;
    }

    int Progress(int i)
    {
        List<string> names = Progresses();
        // In a chapter with only two progress kinds, PerfectProgress is 0.
        if (i >= names.Count)
            return 0;
        int n = 0;
        foreach (InstanceMapRound r in rounds)
            if (r.CheckStatus(names[i], InstanceMapRound.PASSED))
                n++;
        return n;
    }

    public int NormalProgress { get { return Progress(0); } }

    public int AdvProgress { get { return Progress(1); } }

    public int PerfectProgress { get { return Progress(2); } }

    // 章节里所有关卡都通过了这个进度，整章奖励还没领
    public bool AllBonusEnable(string progress)
    {
        // If all three rounds have passed the progress and no group record exists, the result is
        // true. One unpassed round, or a chapter with no rounds, gives false.
        foreach (InstanceMapRound r in rounds)
            if (!r.CheckStatus(progress, InstanceMapRound.PASSED))
                return false;
        return rounds.Count > 0 && !HasRevAllBonus(progress);
    }

    // 整章奖励领过了：ins_group_bonus/章节/进度
    public bool HasRevAllBonus(string progress)
    {
        return ME.user.Query("ins_group_bonus/" + EnName + "/" + progress) != null;
    }

    public void RecvGroupBonus(string progress)
    {
        Operation.CmdFetchInstanceGroupBonus.Go(EnName, progress);
    }

    public void GetCurRound(int index)
    {
        InstanceM.lastRoundIndex = index;
    }

    // 领这一关所有通过了还没领的进度奖励
    public void RecvCurBonus(int index)
    {
        // An out-of-range index is ignored. Otherwise one fetch is sent per id with status 1, so
        // two claimable progresses send two commands.
        if (index < 0 || index >= rounds.Count)
            return;
        foreach (KeyValuePair<int, int> kv in rounds[index].RoundBonusID)
            if ((kv.Value & InstanceMapRound.PASSED) != 0 && (kv.Value & InstanceMapRound.RECEIVED) == 0)
                Operation.CmdFetchInstanceBonus.Go(kv.Key);
    }
}
