/*
 * Sends CMD_FETCH_SHOP_LIST through Communicate.Send2GS, packing shopType under the key shop_type.
 */
namespace Logic
{
    public static partial class Operation
    {
        public class CmdFetchShopList
        {
            public static void Go(string shopType)
            {
                Communicate.Send2GS("CMD_FETCH_SHOP_LIST", PackArgs("shop_type", shopType));
            }
        }
    }
}
