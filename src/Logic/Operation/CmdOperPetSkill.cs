/*
 * Sends CMD_OPER_PET_SKILL through Communicate.Send2GS, packing arg0 under "arg0", selectedRid
 * under "selected_rid" and selectSkillId under "select_skill_id".
 */
namespace Logic
{
    public static partial class Operation
    {
        public class CmdOperPetSkill
        {
            public static void Go(string arg0, string selectedRid, int selectSkillId)
            {
                Communicate.Send2GS("CMD_OPER_PET_SKILL", PackArgs("arg0", arg0, "selected_rid", selectedRid, "select_skill_id", selectSkillId));
            }
        }
    }
}
