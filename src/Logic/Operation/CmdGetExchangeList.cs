/*
 * Sends CMD_GET_EXCHANGE_LIST through Communicate.Send2GS, passing PackArgs() with no key-value
 * pairs.
 */
namespace Logic
{
    public static partial class Operation
    {
        public class CmdGetExchangeList
        {
            public static void Go()
            {
                Communicate.Send2GS("CMD_GET_EXCHANGE_LIST", PackArgs());
            }
        }
    }
}
