/*
 * Sends CMD_BUY_ACTIVITY_SHOP_ITEM through Communicate.Send2GS; id and count keep their names,
 * while gem goes under the key type.
 */
namespace Logic
{
    public static partial class Operation
    {
        public class CmdBuyActivityShopItem
        {
            public static void Go(int id, string gem, int count)
            {
                Communicate.Send2GS("CMD_BUY_ACTIVITY_SHOP_ITEM", PackArgs("id", id, "type", gem, "count", count));
            }
        }
    }
}
