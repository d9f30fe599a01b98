namespace Logic
{
    public static partial class Operation
    {
        public class CmdBuySkillBook
        {
            public static void Go(string data)
            {
                Communicate.Send2GS("CMD_BUY_SKILL_BOOK", PackArgs("data", data));
            }
        }
    }
}
