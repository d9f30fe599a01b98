/*
 * Answers room questions from GameConfig_room rows keyed by "rno": the type checks compare
 * "room_type" or "name" with localized strings, and a room with no row reads as false.
 */
namespace Logic
{
    public class RoomM
    {
        public static IRow GetRoomInfo(int rno)
        {
            return GameConfig_room.instance.FindByKey("rno", rno);
        }


        public static int GetAreaId(int rno)
        {
            return RoomM.GetRoomInfo(rno).Query<int>("area_id");
        }

        public static bool IsInCity()
        {
            // Uses the current room stored in AroundM.dbase, defaulting to 0 when none is set.
            int rno = AroundM.dbase.Query("current_room/rno", 0);
            IRow room = GetRoomInfo(rno);
            if (room == null)
            {
                return false;
            }
            return room.Query<string>("room_type") == L.RoomM_1;
        }

        public static bool IsStaticMap(int rno)
        {
            IRow room = GetRoomInfo(rno);
            if (room == null)
            {
                return false;
            }
            return room.Query<string>("room_type") == L.RoomM_2;

        }
        public static bool IsWorldMap(int rno)
        {
            IRow room = GetRoomInfo(rno);
            if (room == null)
            {
                return false;
            }
            return room.Query<string>("room_type") == L.RoomM_3;
        }

        public static int GetRoomByType(string type)
        {
            // Returns the first room of that type in table order, or 0 when none matches.
            foreach (IRow info in GameConfig_room.instance.Values)
            {
                if (info.Query<string>("room_type") == type)
                {
                    return info.Query<int>("rno");
                }
            }
            return 0;
        }

        public static bool IsDemonMap(int rno)
        {
            IRow room = GetRoomInfo(rno);
            if (room == null)
            {
                return false;
            }
            return room.Query<string>("name") == L.RoomM_4;

        }
    }
}
