namespace Logic
{
    public static partial class Operation
    {
        public class CmdLeaveInstance
        {
            public static void Go(int dbase, bool arg1)
            {
                Communicate.Send2GS("CMD_LEAVE_INSTANCE", PackArgs("dbase", dbase, "arg1", arg1));
            }
        }
    }
}
