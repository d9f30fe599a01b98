/*
 * Sends CMD_REPLACE_GROUP_LEADER through Communicate.Send2GS, passing PackArgs() with no key-value
 * pairs.
 */
namespace Logic
{
    public static partial class Operation
    {
        public class CmdReplaceGroupLeader
        {
            public static void Go()
            {
                Communicate.Send2GS("CMD_REPLACE_GROUP_LEADER", PackArgs());
            }
        }
    }
}
