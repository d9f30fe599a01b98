/*
 * Sends CMD_GET_COST_TOP_BONUS through Communicate.Send2GS, with selectPacket packed under the key
 * "select_packet".
 */
namespace Logic
{
    public static partial class Operation
    {
        public class CmdGetCostTopBonus
        {
            public static void Go(int selectPacket)
            {
                Communicate.Send2GS("CMD_GET_COST_TOP_BONUS", PackArgs("select_packet", selectPacket));
            }
        }
    }
}
