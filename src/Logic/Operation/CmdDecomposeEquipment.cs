/*
 * Sends CMD_DECOMPOSE_EQUIPMENT through Communicate.Send2GS, packing strSelRID as rid and count as
 * amount.
 */
namespace Logic
{
    public static partial class Operation
    {
        public class CmdDecomposeEquipment
        {
            public static void Go(string strSelRID, int count)
            {
                Communicate.Send2GS("CMD_DECOMPOSE_EQUIPMENT", PackArgs("rid", strSelRID, "amount", count));
            }
        }
    }
}
