/*
 * Sends CMD_GET_LADDER_RANKING_INFO through Communicate.Send2GS, passing PackArgs() with no
 * key-value pairs.
 */
namespace Logic
{
    public static partial class Operation
    {
        public class CmdGetLadderRankingInfo
        {
            public static void Go()
            {
                Communicate.Send2GS("CMD_GET_LADDER_RANKING_INFO", PackArgs());
            }
        }
    }
}
