/*
 * Sends CMD_GET_ONSELL_ACTIVITY_SHOP_ITEMS through Communicate.Send2GS, passing PackArgs() with no
 * key-value pairs.
 */
namespace Logic
{
    public static partial class Operation
    {
        public class CmdGetOnsellActivityShopItems
        {
            public static void Go()
            {
                Communicate.Send2GS("CMD_GET_ONSELL_ACTIVITY_SHOP_ITEMS", PackArgs());
            }
        }
    }
}
