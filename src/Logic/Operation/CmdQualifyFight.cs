/*
 * Sends CMD_QUALIFY_FIGHT through Communicate.Send2GS, passing PackArgs() with no key-value pairs.
 */
namespace Logic
{
    public static partial class Operation
    {
        public class CmdQualifyFight
        {
            public static void Go()
            {
                Communicate.Send2GS("CMD_QUALIFY_FIGHT", PackArgs());
            }
        }
    }
}
