/*
 * Sends CMD_PET_SUBLIME through Communicate.Send2GS, with the object selectedRid packed under the
 * key "selected_rid".
 */
namespace Logic
{
    public static partial class Operation
    {
        public class CmdPetSublime
        {
            public static void Go(object selectedRid)
            {
                Communicate.Send2GS("CMD_PET_SUBLIME", PackArgs("selected_rid", selectedRid));
            }
        }
    }
}
