/*
 * Sends CMD_ENTER_TASK_INSTANCE through Communicate.Send2GS, packing arg0 as type and step as
 * step.
 */
namespace Logic
{
    public static partial class Operation
    {
        public class CmdEnterTaskInstance
        {
            public static void Go(string arg0, int step)
            {
                Communicate.Send2GS("CMD_ENTER_TASK_INSTANCE", PackArgs("type", arg0, "step", step));
            }
        }
    }
}
