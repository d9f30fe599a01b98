/*
 * Sends CMD_GOD_EQUIP through Communicate.Send2GS, with petRID packed under the key "pet_rid".
 */
namespace Logic
{
    public static partial class Operation
    {
        public class CmdGodEquip
        {
            public static void Go(string petRID)
            {
                Communicate.Send2GS("CMD_GOD_EQUIP", PackArgs("pet_rid", petRID));
            }
        }
    }
}
