/*
 * Sends CMD_SKILL_LEARN through Communicate.Send2GS, packing skillId under "skill_id" and times
 * under "times".
 */
namespace Logic
{
    public static partial class Operation
    {
        public class CmdSkillLearn
        {
            public static void Go(int skillId, int times)
            {
                Communicate.Send2GS("CMD_SKILL_LEARN", PackArgs("skill_id", skillId, "times", times));
            }
        }
    }
}
