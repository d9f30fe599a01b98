/*
 * Sends CMD_NOTIFY_ENTER_INSTANCE through Communicate.Send2GS, passing PackArgs() with no
 * key-value pairs.
 */
namespace Logic
{
    public static partial class Operation
    {
        public class CmdNotifyEnterInstance
        {
            public static void Go()
            {
                Communicate.Send2GS("CMD_NOTIFY_ENTER_INSTANCE", PackArgs());
            }
        }
    }
}
