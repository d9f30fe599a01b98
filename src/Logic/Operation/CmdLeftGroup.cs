/*
 * Sends CMD_LEFT_GROUP through Communicate.Send2GS, passing PackArgs() with no key-value pairs.
 */
namespace Logic
{
    public static partial class Operation
    {
        public class CmdLeftGroup
        {
            public static void Go()
            {
                Communicate.Send2GS("CMD_LEFT_GROUP", PackArgs());
            }
        }
    }
}
