/*
 * Sends CMD_CREATE_GANG through Communicate.Send2GS, packing content under the key name.
 */
namespace Logic
{
    public static partial class Operation
    {
        public class CmdCreateGang
        {
            public static void Go(string content)
            {
                Communicate.Send2GS("CMD_CREATE_GANG", PackArgs("name", content));
            }
        }
    }
}
