/*
 * Sends CMD_RECRUIT_AND_UPGRADE_PET through Communicate.Send2GS, packing the object petRid under
 * "pet_rid" and iD under "id".
 */
namespace Logic
{
    public static partial class Operation
    {
        public class CmdRecruitAndUpgradePet
        {
            public static void Go(object petRid, object iD)
            {
                Communicate.Send2GS("CMD_RECRUIT_AND_UPGRADE_PET", PackArgs("pet_rid", petRid, "id", iD));
            }
        }
    }
}
