/*
 * Sends CMD_GROUP_INFO through Communicate.Send2GS, passing PackArgs() with no key-value pairs.
 */
namespace Logic
{
    public static partial class Operation
    {
        public class CmdGroupInfo
        {
            public static void Go()
            {
                Communicate.Send2GS("CMD_GROUP_INFO", PackArgs());
            }
        }
    }
}
