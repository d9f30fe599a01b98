/*
 * Sends CMD_BANK_EXCHANGE through Communicate.Send2GS, packing iExcNum_Sel under the key
 * i_exc_num_sel.
 */
namespace Logic
{
    public static partial class Operation
    {
        public class CmdBankExchange
        {
            public static void Go(int iExcNum_Sel)
            {
                Communicate.Send2GS("CMD_BANK_EXCHANGE", PackArgs("i_exc_num_sel", iExcNum_Sel));
            }
        }
    }
}
