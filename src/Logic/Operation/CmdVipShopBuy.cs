/*
 * Sends a VIP shop purchase of count units of one shop item to the game server.
 */
namespace Logic
{
    public static partial class Operation
    {
        public class CmdVipShopBuy
        {
            public static void Go(int vipShopItemId, int count)
            {
                Communicate.Send2GS("CMD_VIP_SHOP_BUY", PackArgs("vip_shop_item_id", vipShopItemId, "count", count));
            }
        }
    }
}
