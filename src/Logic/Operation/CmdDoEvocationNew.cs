/*
 * Sends CMD_DO_EVOCATION_NEW through Communicate.Send2GS, packing evoType as evo_type and batch as
 * batch.
 */
namespace Logic
{
    public static partial class Operation
    {
        public class CmdDoEvocationNew
        {
            public static void Go(string evoType, int batch)
            {
                Communicate.Send2GS("CMD_DO_EVOCATION_NEW", PackArgs("evo_type", evoType, "batch", batch));
            }
        }
    }
}
