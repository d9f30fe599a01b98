namespace Logic
{
    public static partial class Operation
    {
        public class CmdFetchValentineBonus
        {
            public static void Go(int arg0)
            {
                Communicate.Send2GS("CMD_FETCH_VALENTINE_BONUS", PackArgs("arg0", arg0));
            }
        }
    }
}
