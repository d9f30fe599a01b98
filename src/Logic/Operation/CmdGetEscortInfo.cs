/*
 * Sends CMD_GET_ESCORT_INFO through Communicate.Send2GS, passing PackArgs() with no key-value
 * pairs.
 */
namespace Logic
{
    public static partial class Operation
    {
        public class CmdGetEscortInfo
        {
            public static void Go()
            {
                Communicate.Send2GS("CMD_GET_ESCORT_INFO", PackArgs());
            }
        }
    }
}
