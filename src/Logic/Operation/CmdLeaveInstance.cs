/*
 * Sends CMD_LEAVE_INSTANCE with dbase and arg1 under their own names; a bare Go() sends dbase 0
 * and arg1 true.
 */
namespace Logic
{
    public static partial class Operation
    {
        public class CmdLeaveInstance
        {
            public static void Go(int dbase = 0, bool arg1 = true)
            {
                Communicate.Send2GS("CMD_LEAVE_INSTANCE", PackArgs("dbase", dbase, "arg1", arg1));
            }
        }
    }
}
