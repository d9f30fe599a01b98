/*
 * Sends CMD_GET_GROUP_LIST through Communicate.Send2GS, passing PackArgs() with no key-value
 * pairs.
 */
namespace Logic
{
    public static partial class Operation
    {
        public class CmdGetGroupList
        {
            public static void Go()
            {
                Communicate.Send2GS("CMD_GET_GROUP_LIST", PackArgs());
            }
        }
    }
}
