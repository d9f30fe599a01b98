namespace Logic
{
    public static partial class Operation
    {
        public class CmdExSkillBookDecompose
        {
            public static void Go(string strSelRID)
            {
                Communicate.Send2GS("CMD_EX_SKILL_BOOK_DECOMPOSE", PackArgs("str_sel_rid", strSelRID));
            }
        }
    }
}
