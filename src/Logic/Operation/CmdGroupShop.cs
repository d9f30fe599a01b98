/*
 * Sends CMD_GROUP_SHOP through Communicate.Send2GS; the propertyID parameter goes out under the
 * key "property".
 */
namespace Logic
{
    public static partial class Operation
    {
        public class CmdGroupShop
        {
            public static void Go(string propertyID)
            {
                Communicate.Send2GS("CMD_GROUP_SHOP", PackArgs("property", propertyID));
            }
        }
    }
}
