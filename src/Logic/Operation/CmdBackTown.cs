/*
 * Sends CMD_BACK_TOWN through Communicate.Send2GS; PackArgs is called with no arguments.
 */
namespace Logic
{
    public static partial class Operation
    {
        public class CmdBackTown
        {
            public static void Go()
            {
                Communicate.Send2GS("CMD_BACK_TOWN", PackArgs());
            }
        }
    }
}
