using Logic.LPC;

namespace Logic
{
    public static partial class Operation
    {
        public class CmdChangeSkillTactics
        {
            public static void Go(string rid, LPCValue value)
            {
                Communicate.Send2GS("CMD_CHANGE_SKILL_TACTICS", PackArgs("rid", rid, "value", value));
            }
        }
    }
}
