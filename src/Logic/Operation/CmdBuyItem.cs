/*
 * Sends CMD_BUY_ITEM through Communicate.Send2GS, packing getRefreshTime as refresh_time,
 * typeValue as type and index as index.
 */
namespace Logic
{
    public static partial class Operation
    {
        public class CmdBuyItem
        {
            public static void Go(int getRefreshTime, string typeValue, int index)
            {
                Communicate.Send2GS("CMD_BUY_ITEM", PackArgs("refresh_time", getRefreshTime, "type", typeValue, "index", index));
            }
        }
    }
}
