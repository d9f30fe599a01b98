/*
 * Sends CMD_ENTER_ROOM through Communicate.Send2GS, packing getRoomByType under the key
 * get_room_by_type.
 */
namespace Logic
{
    public static partial class Operation
    {
        public class CmdEnterRoom
        {
            public static void Go(string getRoomByType)
            {
                Communicate.Send2GS("CMD_ENTER_ROOM", PackArgs("get_room_by_type", getRoomByType));
            }
        }
    }
}
