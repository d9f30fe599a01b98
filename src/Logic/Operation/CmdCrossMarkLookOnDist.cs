/*
 * Sends CMD_CROSS_MARK_LOOK_ON_DIST through Communicate.Send2GS, packing teamRid under the key
 * team_rid.
 */
namespace Logic
{
    public static partial class Operation
    {
        public class CmdCrossMarkLookOnDist
        {
            public static void Go(string teamRid)
            {
                Communicate.Send2GS("CMD_CROSS_MARK_LOOK_ON_DIST", PackArgs("team_rid", teamRid));
            }
        }
    }
}
