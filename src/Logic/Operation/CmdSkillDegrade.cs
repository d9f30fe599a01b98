/*
 * Sends CMD_SKILL_DEGRADE through Communicate.Send2GS, packing skillId under "skill_id" and times
 * under "times".
 */
namespace Logic
{
    public static partial class Operation
    {
        public class CmdSkillDegrade
        {
            public static void Go(int skillId, int times)
            {
                Communicate.Send2GS("CMD_SKILL_DEGRADE", PackArgs("skill_id", skillId, "times", times));
            }
        }
    }
}
