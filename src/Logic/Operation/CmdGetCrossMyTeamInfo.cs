/*
 * Sends CMD_GET_CROSS_MY_TEAM_INFO through Communicate.Send2GS, passing PackArgs() with no
 * key-value pairs.
 */
namespace Logic
{
    public static partial class Operation
    {
        public class CmdGetCrossMyTeamInfo
        {
            public static void Go()
            {
                Communicate.Send2GS("CMD_GET_CROSS_MY_TEAM_INFO", PackArgs());
            }
        }
    }
}
