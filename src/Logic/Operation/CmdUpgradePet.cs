/*
 * Sends CMD_UPGRADE_PET through Communicate.Send2GS, packing the objects petRid under "pet_rid"
 * and petRid1 under "pet_rid1".
 */
namespace Logic
{
    public static partial class Operation
    {
        public class CmdUpgradePet
        {
            public static void Go(object petRid, object petRid1)
            {
                Communicate.Send2GS("CMD_UPGRADE_PET", PackArgs("pet_rid", petRid, "pet_rid1", petRid1));
            }
        }
    }
}
