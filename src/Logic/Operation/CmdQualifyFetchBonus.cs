/*
 * Sends CMD_QUALIFY_FETCH_BONUS through Communicate.Send2GS, passing PackArgs() with no key-value
 * pairs.
 */
namespace Logic
{
    public static partial class Operation
    {
        public class CmdQualifyFetchBonus
        {
            public static void Go()
            {
                Communicate.Send2GS("CMD_QUALIFY_FETCH_BONUS", PackArgs());
            }
        }
    }
}
