/*
 * Sends CMD_GET_LEVEL_RANKING_INFO through Communicate.Send2GS, passing PackArgs() with no
 * key-value pairs.
 */
namespace Logic
{
    public static partial class Operation
    {
        public class CmdGetLevelRankingInfo
        {
            public static void Go()
            {
                Communicate.Send2GS("CMD_GET_LEVEL_RANKING_INFO", PackArgs());
            }
        }
    }
}
