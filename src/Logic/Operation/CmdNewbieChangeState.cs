namespace Logic
{
    public static partial class Operation
    {
        public class CmdNewbieChangeState
        {
            public static void Go(int maxStep)
            {
                Communicate.Send2GS("CMD_NEWBIE_CHANGE_STATE", PackArgs("max_step", maxStep));
            }
        }
    }
}
