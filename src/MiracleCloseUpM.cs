/*
 * Builds the data for a miracle close-up from a combat action. It collects the source rid, the
 * target rids, the miracle name taken from the first row, and the rank of the god whose
 * "half_icon" matches that name.
 */
using System.Collections.Generic;
using Logic.LPC;

public static class MiracleCloseUpM
{
    public static Dictionary<string, object> Build(IRow[] rows, string action, string soureRid, LPCValue targetRids, LPCValue para)
    {
        string miracle;
        // Returns null when there are no rows or the first row's "miracle" is empty.
        if (rows == null || (miracle = rows[0].Query<string>("miracle")).Length == 0)
        {
            return null;
        }

        Dictionary<string, object> closeUp = new Dictionary<string, object>();
        // Only the "prepare" and "attack_hit" actions produce a close-up.
        if (action != "prepare" && action != "attack_hit")
        {
            return null;
        }

        List<string> sources = new List<string>();
        List<string> targets = new List<string>();
        sources.Add(soureRid);
        closeUp["sources"] = sources;

        foreach (LPCValue target in targetRids.AsArray.Values)
        {
            targets.Add(target.AsString);
        }
        // An empty target array also yields null.
        if (targets.Count == 0)
        {
            return null;
        }
        closeUp["targets"] = targets;
        closeUp["miracle"] = miracle;

        IRow[] gods = MiracleM.GodData;
        // The first god whose "half_icon" equals the miracle supplies "rank"; with no match the
        // result simply has no "rank" key.
        foreach (IRow god in gods)
        {
            if (god.Query<string>("half_icon") == miracle)
            {
                closeUp["rank"] = god.Query<int>("rank");
                break;
            }
        }
        return closeUp;
    }
}
