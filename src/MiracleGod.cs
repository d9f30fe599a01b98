/*
 * Wraps one god by rank: activation and faith come from the player's miracle data, and the faith
 * level is counted against thresholds from MiracleM's row.
 */
using Logic;
using Logic.LPC;

/// <summary>
/// 玩家的一位神：激活了没有，信仰到了几级（faith_request 是各级要的信仰值）
/// </summary>
public class MiracleGod
{
    public int rank;
    public string name;

    public MiracleGod(int rank)
    {
        this.rank = rank;
        name = MiracleM.GetGodName(rank);
    }

    public bool IsActive
    {
        get { return ME.user.Query("miracle/" + rank) != null; }
    }

    public int FaithLevel
    {
        get
        {
            IRow row = MiracleM.GetOneGodData(rank);
            int faith = ME.user.Query<int>("miracle/" + rank + "/faith");
            int level = 0;
            // Counts every threshold reached without assuming order; thresholds [100, 300, 600]
            // with faith 350 give level 2, and a missing row or empty string gives 0.
            if (row != null && !string.IsNullOrEmpty(row.Query<string>("faith_request")))
                foreach (LPCValue v in LPCRestoreString.RestoreFromString(row.Query<string>("faith_request")).AsArray.Values)
                    if (faith >= v.AsInt)
                        level++;
            return level;
        }
    }
}
