/*
 * Sends CMD_NEWBIE_CHANGE_STATE through Communicate.Send2GS, with the int state packed under the
 * key "state".
 */
namespace Logic
{
    public static partial class Operation
    {
        public class CmdNewbieChangeState
        {
            public static void Go(int state)
            {
                Communicate.Send2GS("CMD_NEWBIE_CHANGE_STATE", PackArgs("state", state));
            }
        }
    }
}
