/*
 * Sends CMD_PET_EVALUATE through Communicate.Send2GS, with petRid packed under the key "pet_rid".
 */
namespace Logic
{
    public static partial class Operation
    {
        public class CmdPetEvaluate
        {
            public static void Go(string petRid)
            {
                Communicate.Send2GS("CMD_PET_EVALUATE", PackArgs("pet_rid", petRid));
            }
        }
    }
}
