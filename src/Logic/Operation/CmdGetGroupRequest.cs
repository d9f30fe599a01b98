/*
 * Sends CMD_GET_GROUP_REQUEST through Communicate.Send2GS, with the string arg0 packed under the
 * key "arg0".
 */
namespace Logic
{
    public static partial class Operation
    {
        public class CmdGetGroupRequest
        {
            public static void Go(string arg0)
            {
                Communicate.Send2GS("CMD_GET_GROUP_REQUEST", PackArgs("arg0", arg0));
            }
        }
    }
}
