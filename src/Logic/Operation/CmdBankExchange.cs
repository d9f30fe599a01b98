namespace Logic
{
    public static partial class Operation
    {
        public class CmdBankExchange
        {
            public static void Go(int iExcNum_Sel)
            {
                Communicate.Send2GS("CMD_BANK_EXCHANGE", PackArgs("times", iExcNum_Sel));
            }
        }
    }
}
