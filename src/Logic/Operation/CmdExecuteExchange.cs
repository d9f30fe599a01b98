/*
 * Sends CMD_EXECUTE_EXCHANGE through Communicate.Send2GS, packing data as id, count as count and
 * the bool arg2 as use_gem.
 */
namespace Logic
{
    public static partial class Operation
    {
        public class CmdExecuteExchange
        {
            public static void Go(int data, int count, bool arg2)
            {
                Communicate.Send2GS("CMD_EXECUTE_EXCHANGE", PackArgs("id", data, "count", count, "use_gem", arg2));
            }
        }
    }
}
