/*
 * Sends CMD_SET_GOD_SKILL_ID through Communicate.Send2GS, with skillId packed under the key
 * "skill_id".
 */
namespace Logic
{
    public static partial class Operation
    {
        public class CmdSetGodSkillId
        {
            public static void Go(int skillId)
            {
                Communicate.Send2GS("CMD_SET_GOD_SKILL_ID", PackArgs("skill_id", skillId));
            }
        }
    }
}
