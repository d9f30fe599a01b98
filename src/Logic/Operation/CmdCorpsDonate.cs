/*
 * Sends CMD_CORPS_DONATE through Communicate.Send2GS, packing gANG_DONATE_NORMAL under the key
 * g_ang_donate_normal.
 */
namespace Logic
{
    public static partial class Operation
    {
        public class CmdCorpsDonate
        {
            public static void Go(int gANG_DONATE_NORMAL)
            {
                Communicate.Send2GS("CMD_CORPS_DONATE", PackArgs("g_ang_donate_normal", gANG_DONATE_NORMAL));
            }
        }
    }
}
