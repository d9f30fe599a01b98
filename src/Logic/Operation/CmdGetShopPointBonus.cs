/*
 * Sends CMD_GET_SHOP_POINT_BONUS through Communicate.Send2GS, packing selectPacket under
 * "select_packet" and data under "data".
 */
namespace Logic
{
    public static partial class Operation
    {
        public class CmdGetShopPointBonus
        {
            public static void Go(int selectPacket, int data)
            {
                Communicate.Send2GS("CMD_GET_SHOP_POINT_BONUS", PackArgs("select_packet", selectPacket, "data", data));
            }
        }
    }
}
