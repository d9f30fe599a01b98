namespace Logic
{
    public static partial class Operation
    {
        public class CmdEquip
        {
            public static void Go(string strSelRID, string player, string strPos)
            {
                Communicate.Send2GS("CMD_EQUIP", PackArgs("str_sel_rid", strSelRID, "player", player, "str_pos", strPos));
            }
        }
    }
}
