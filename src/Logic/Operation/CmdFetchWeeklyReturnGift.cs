/*
 * Sends CMD_FETCH_WEEKLY_RETURN_GIFT through Communicate.Send2GS, packing selectPacket under the
 * key select_packet.
 */
namespace Logic
{
    public static partial class Operation
    {
        public class CmdFetchWeeklyReturnGift
        {
            public static void Go(int selectPacket)
            {
                Communicate.Send2GS("CMD_FETCH_WEEKLY_RETURN_GIFT", PackArgs("select_packet", selectPacket));
            }
        }
    }
}
