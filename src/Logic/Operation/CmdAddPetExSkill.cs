/*
 * Sends CMD_ADD_PET_EX_SKILL through Communicate.Send2GS, packing rid, itemOb as item_ob, and arg2
 * as three key-value pairs.
 */
namespace Logic
{
    public static partial class Operation
    {
        public class CmdAddPetExSkill
        {
            public static void Go(string rid, string itemOb, int arg2)
            {
                Communicate.Send2GS("CMD_ADD_PET_EX_SKILL", PackArgs("rid", rid, "item_ob", itemOb, "arg2", arg2));
            }
        }
    }
}
