namespace Logic
{
    public static partial class Operation
    {
        public class CmdAddExSkill
        {
            public static void Go(string rid, string item, int id)
            {
                Communicate.Send2GS("CMD_ADD_EX_SKILL", PackArgs("rid", rid, "item", item, "id", id));
            }
        }
    }
}
