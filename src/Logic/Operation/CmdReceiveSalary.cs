/*
 * Sends CMD_RECEIVE_SALARY through Communicate.Send2GS, passing PackArgs() with no key-value
 * pairs.
 */
namespace Logic
{
    public static partial class Operation
    {
        public class CmdReceiveSalary
        {
            public static void Go()
            {
                Communicate.Send2GS("CMD_RECEIVE_SALARY", PackArgs());
            }
        }
    }
}
