/*
 * Sends CMD_QQ_GET_INV_BONUS through Communicate.Send2GS, passing PackArgs() with no key-value
 * pairs.
 */
namespace Logic
{
    public static partial class Operation
    {
        public class CmdQqGetInvBonus
        {
            public static void Go()
            {
                Communicate.Send2GS("CMD_QQ_GET_INV_BONUS", PackArgs());
            }
        }
    }
}
