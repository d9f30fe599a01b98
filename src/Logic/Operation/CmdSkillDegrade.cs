namespace Logic
{
    public static partial class Operation
    {
        public class CmdSkillDegrade
        {
            public static void Go(int selectSkillId, int arg1)
            {
                Communicate.Send2GS("CMD_SKILL_DEGRADE", PackArgs("select_skill_id", selectSkillId, "arg1", arg1));
            }
        }
    }
}
