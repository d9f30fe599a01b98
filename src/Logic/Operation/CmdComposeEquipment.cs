/*
 * Sends CMD_COMPOSE_EQUIPMENT through Communicate.Send2GS, packing strSelRID as rid, need as
 * amount and arg2 as arg2.
 */
namespace Logic
{
    public static partial class Operation
    {
        public class CmdComposeEquipment
        {
            public static void Go(string strSelRID, int need, int arg2)
            {
                Communicate.Send2GS("CMD_COMPOSE_EQUIPMENT", PackArgs("rid", strSelRID, "amount", need, "arg2", arg2));
            }
        }
    }
}
