namespace Logic
{
    public static partial class Operation
    {
        public class CmdInputBillingCard
        {
            public static void Go(string cardPwd, int cARD_TYPE)
            {
                Communicate.Send2GS("CMD_INPUT_BILLING_CARD", PackArgs("card_pwd", cardPwd, "c_ard_type", cARD_TYPE));
            }
        }
    }
}
