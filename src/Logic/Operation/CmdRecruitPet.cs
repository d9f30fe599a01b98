/*
 * Sends CMD_RECRUIT_PET through Communicate.Send2GS, with iD packed under the key "id".
 */
namespace Logic
{
    public static partial class Operation
    {
        public class CmdRecruitPet
        {
            public static void Go(int iD)
            {
                Communicate.Send2GS("CMD_RECRUIT_PET", PackArgs("id", iD));
            }
        }
    }
}
