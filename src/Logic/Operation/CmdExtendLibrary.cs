/*
 * Sends CMD_EXTEND_LIBRARY through Communicate.Send2GS, packing floorNum as floor_num and type as
 * type.
 */
namespace Logic
{
    public static partial class Operation
    {
        public class CmdExtendLibrary
        {
            public static void Go(int floorNum, string type)
            {
                Communicate.Send2GS("CMD_EXTEND_LIBRARY", PackArgs("floor_num", floorNum, "type", type));
            }
        }
    }
}
