/*
 * Sends CMD_CROSS_BET_ON through Communicate.Send2GS, packing teamRid under the key team_rid.
 */
namespace Logic
{
    public static partial class Operation
    {
        public class CmdCrossBetOn
        {
            public static void Go(string teamRid)
            {
                Communicate.Send2GS("CMD_CROSS_BET_ON", PackArgs("team_rid", teamRid));
            }
        }
    }
}
