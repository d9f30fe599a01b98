namespace Logic
{
    public static partial class Operation
    {
        public class CmdExecuteExchange
        {
            public static void Go(int data, int count, bool arg2)
            {
                Communicate.Send2GS("CMD_EXECUTE_EXCHANGE", PackArgs("data", data, "count", count, "arg2", arg2));
            }
        }
    }
}
