/*
 * Sends CMD_BUY_SKILL_BOOK through Communicate.Send2GS, packing name under the key name.
 */
namespace Logic
{
    public static partial class Operation
    {
        public class CmdBuySkillBook
        {
            public static void Go(string name)
            {
                Communicate.Send2GS("CMD_BUY_SKILL_BOOK", PackArgs("name", name));
            }
        }
    }
}
