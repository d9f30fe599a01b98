/*
 * Sends CMD_START_ESCORT through Communicate.Send2GS, passing PackArgs() with no key-value pairs.
 */
namespace Logic
{
    public static partial class Operation
    {
        public class CmdStartEscort
        {
            public static void Go()
            {
                Communicate.Send2GS("CMD_START_ESCORT", PackArgs());
            }
        }
    }
}
