/*
 * Sends CMD_RECORD_NEWBIE_OPER_STEP through Communicate.Send2GS, packing step, op and extraInfo
 * under "step", "op" and "extra_info".
 */
namespace Logic
{
    public static partial class Operation
    {
        public class CmdRecordNewbieOperStep
        {
            public static void Go(string step, string op, string extraInfo)
            {
                Communicate.Send2GS("CMD_RECORD_NEWBIE_OPER_STEP", PackArgs("step", step, "op", op, "extra_info", extraInfo));
            }
        }
    }
}
