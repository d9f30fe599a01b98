namespace Logic
{
    public static partial class Operation
    {
        public class CmdDecomposeEquipment
        {
            public static void Go(string strSelRID, int count)
            {
                Communicate.Send2GS("CMD_DECOMPOSE_EQUIPMENT", PackArgs("str_sel_rid", strSelRID, "count", count));
            }
        }
    }
}
