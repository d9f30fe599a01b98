/*
 * Sends CMD_USE_TASK_PET_ITEM through Communicate.Send2GS, packing itemRid under "item_rid" and
 * the object selectedRid under "selected_rid".
 */
namespace Logic
{
    public static partial class Operation
    {
        public class CmdUseTaskPetItem
        {
            public static void Go(string itemRid, object selectedRid)
            {
                Communicate.Send2GS("CMD_USE_TASK_PET_ITEM", PackArgs("item_rid", itemRid, "selected_rid", selectedRid));
            }
        }
    }
}
