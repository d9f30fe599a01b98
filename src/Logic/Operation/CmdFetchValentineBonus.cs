/*
 * Sends CMD_FETCH_VALENTINE_BONUS through Communicate.Send2GS, packing the int type under the key
 * type.
 */
namespace Logic
{
    public static partial class Operation
    {
        public class CmdFetchValentineBonus
        {
            public static void Go(int type)
            {
                Communicate.Send2GS("CMD_FETCH_VALENTINE_BONUS", PackArgs("type", type));
            }
        }
    }
}
