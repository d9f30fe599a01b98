/*
 * Keeps client-side state and config lookups for instanced maps. Init reads the instance,
 * logical-map, final-bonus and name tables into sorted name lists, chapter lists, adjacency lists
 * and per-round name pairs, and most later lookups either scan config tables or read the player's
 * user data. While the player is inside an instance, server payloads arrive through
 * UpdateDynamicLogicMap, OpenRoom, SetExploreBits, SetRoomType and SetVisibleData and are stored
 * in static dictionaries keyed by room number; Clear empties them on exit. Room numbers are
 * grouped by integer division: the thousands block selects the terrain, and the hundreds block is
 * matched against exit_rno in the rno2instance table. Progress is derived on demand from user
 * data: mainline_cp, chapter_cp, the packed four-bit moor_cp buffer and the elite_chapter counts.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Logic.LPC;

namespace Logic
{
    /// <summary>
    /// All members are static, so this state is shared by the whole process. The per-room
    /// dictionaries hold data only between entering an instance and Clear, while the config-derived
    /// lists persist after Init.
    /// </summary>
    public class InstanceM
    {
        /// <summary>
        /// Bit flags inside an exploreBits value: bit 0 is BIT_CREATE_MONSTER and bit 1 is
        /// BIT_CREATE_EXPLORE, which IsExplore tests and ClearExplore removes; a value of 3 has
        /// both set.
        /// </summary>
        public const int BIT_CREATE_NONE = 0b00;
        public const int BIT_CREATE_MONSTER = 0b01;
        public const int BIT_CREATE_EXPLORE = 0b10;

        /// <summary>
        /// Maps a treasure key to an integer code. Four entries reuse the room type constants
        /// declared below, which C# allows for const fields, and two use plain literals.
        /// </summary>
        public static Dictionary<string, object> TreasureType = GameUtil.NewMapping(
                "money", 8,                                           // Money
                "map", INSTANCE_ROOM_TYPE_TREASURE_MAP,               // Map = 宝图
                "equipment", INSTANCE_ROOM_TYPE_EVENT_EQUIP,          // Equipment
                "attrib", INSTANCE_ROOM_TYPE_TREASURE_ATRRIB,         // Potential =  资质
                "totem_chip", INSTANCE_ROOM_TYPE_TREASURE_TOTEM,      // TotemChip = 图腾碎片
                "devil_metal", 15); //DevilMetal = 恶魔之源

        /// <summary>
        /// Event scales occupy the low two bits of a packed roomTypes value, so GetRoomScale can
        /// only yield 0 to 3.
        /// </summary>
        public const int INSTANCE_EVENT_SCALE_SMALL = 1;
        public const int INSTANCE_EVENT_SCALE_NORMAL = 2;
        public const int INSTANCE_EVENT_SCALE_BIG = 3;
        /// <summary>
        /// Room type codes sit above the two scale bits; GetRoomType shifts them down by two, and a
        /// room with no entry falls back to INSTANCE_ROOM_TYPE_NORMAL.
        /// </summary>
        public const int INSTANCE_ROOM_TYPE_NORMAL = 1;
        public const int INSTANCE_ROOM_TYPE_BOSS = 2;
        public const int INSTANCE_ROOM_TYPE_TRANSPORT = 3;
        public const int INSTANCE_ROOM_TYPE_FP = 4;
        public const int INSTANCE_ROOM_TYPE_MONSTER = 5;
        public const int INSTANCE_ROOM_TYPE_EVENT_MONEY = 6;
        public const int INSTANCE_ROOM_TYPE_EVENT_EXP = 7;
        public const int INSTANCE_ROOM_TYPE_EVENT_FAITH = 8;
        public const int INSTANCE_ROOM_TYPE_EVENT_LINEAGE = 9;
        public const int INSTANCE_ROOM_TYPE_EVENT_SP = 10;
        public const int INSTANCE_ROOM_TYPE_EVENT_ITEM = 11;
        public const int INSTANCE_ROOM_TYPE_EVENT_SEED = 12;
        public const int INSTANCE_ROOM_TYPE_EVENT_EQUIP = 13;
        public const int INSTANCE_ROOM_TYPE_EVENT_CHEST = 14;
        public const int INSTANCE_ROOM_TYPE_EVENT_RECOVER = 15;
        public const int INSTANCE_ROOM_TYPE_EVENT_SCENARIO = 16;
        public const int INSTANCE_ROOM_TYPE_EVENT_STATUS = 17;
        public const int INSTANCE_ROOM_TYPE_EVENT_JUDGE = 18;
        public const int INSTANCE_ROOM_TYPE_EVENT_TRAP = 19;
        public const int INSTANCE_ROOM_TYPE_EVENT_NULL = 20;
        public const int INSTANCE_ROOM_TYPE_EVENT_BSP = 21;
        public const int INSTANCE_ROOM_TYPE_EVENT_GSP = 22;
        public const int INSTANCE_ROOM_TYPE_TREASURE_ATRRIB = 23;
        public const int INSTANCE_ROOM_TYPE_TREASURE_MAP = 24;
        public const int INSTANCE_ROOM_TYPE_TREASURE_TOTEM = 25;


        /// <summary>
        /// Status values placed in the CheckPoints dictionary: FINISH for every instance up to the
        /// recorded one, START for the next one, and FORBID for the rest.
        /// </summary>
        public const int CP_STATUS_FORBID = 2;
        public const int CP_STATUS_FINISH = 1;
        public const int CP_STATUS_START = 0;

        public const int EliteRoundNum = 4;
        public const int EliteFreeTimes = 3;
        public const int MOORLOCK = 0;
        public const int MOORUNLOCK = 15;
        public const int MoorMapBonus = 1;
        public const int MoorSpecialBonus = 2;
        public const int MoorNormalBonus = 3;
        public const int MoorNoneBonus = -1;

        /// <summary>
        /// Server payload kept by reference: SetInstanceScore swaps the reference and
        /// GetInstanceScore hands it back unchanged. It is null until the first set.
        /// </summary>
        private static LPCValue instanceScore;

        public static int lastRoundIndex;
        public static LPCValue moorSpecialBonus;

        public static int FEST_FIGHT_FREE_TIMES = 3;

        /// <summary>
        /// Room adjacency sent for the current instance. When it has an entry for a room,
        /// GetLogicMap uses it instead of the static logicMaps, and Clear empties it.
        /// </summary>
        private static Dictionary<int, List<int>> dynamicLogicMap
            = new Dictionary<int, List<int>>();
        /// <summary>
        /// Rooms reported open by OpenRoom. Values are always written as true, so IsOpen amounts to
        /// a key test.
        /// </summary>
        private static Dictionary<int, bool> openedList
            = new Dictionary<int, bool>();

        ///副本名称列表
        private static List<string> instanceList = new List<string>();
        //副本章节英文名列表
        public static List<string> chapterEnList = new List<string>();
        //副本章节中文名列表
        public static List<string> chapterCnList = new List<string>();
        //按照章节存储的副本名列表
        public static List<string> instanceInChapterList = new List<string>();
        //章节英文名称到章节中文名称的映射
        public static Dictionary<string, string> chapterNameDic = new Dictionary<string, string>();

        public static List<string> finishedTreatureChapterNames = new List<string>();

        ///逻辑地图.<rno,周边房间rno列表>
        private static Dictionary<int, List<int>> logicMaps
             = new Dictionary<int, List<int>>();

        ///探索比特。
        private static Dictionary<int, int> exploreBits
            = new Dictionary<int, int>();

        ///房间属性。
        private static Dictionary<int, int> roomTypes
            = new Dictionary<int, int>();

        ///房间可见数据。
        private static Dictionary<int, Dbase> visibleData
            = new Dictionary<int, Dbase>();

        ///已开启房间信息
        private static Dictionary<int, bool> arriveList
            = new Dictionary<int, bool>();

        /// <summary>
        /// SetScore replaces the contents of this single Dbase rather than the reference, so a
        /// Dbase obtained earlier from GetScore sees later updates.
        /// </summary>
        private static Dbase score = new Dbase();
        public static Dbase GetScore() { return score; }
        public static void SetScore(LPCValue data) { score.ReplaceEntireDbase(data.AsMapping); }

        public static LPCValue GetInstanceScore() { return instanceScore; }

        public static void SetInstanceScore(LPCValue data) { instanceScore = data; }

        /// <summary>
        /// Unlike score, the gamble list and cost are replaced by reference, so a value taken from
        /// the getter before a Set keeps the old data.
        /// </summary>
        private static LPCValue gambleList = LPCValueFactory.CreateMapping();
        public static LPCValue GetGambleList() { return gambleList; }
        public static void SetGambleList(LPCValue data) { gambleList = data; }

        private static LPCValue gambleCost = LPCValueFactory.CreateMapping();
        public static LPCValue GetGambleCost() { return gambleCost; }
        public static void SetGambleCost(LPCValue data) { gambleCost = data; }

        public static bool isOnReporting = false;
        public static bool isMop = false;
        public static string lastInstanceName = string.Empty;
        /// <summary>
        /// OpenRoom sets this to the last room number of its most recent payload; Clear does not
        /// reset it.
        /// </summary>
        public static int lastOpenedRno = 0;

        public static List<LPCValue> newMapActive = new List<LPCValue>();
        public static bool IsShowGamble = true;

        /// <summary>
        /// Builds the config-derived caches in dependency order. instanceList must be sorted before
        /// the chapter lists are derived from it, and those lists must exist before ChapterEnable,
        /// CheckPoints or GetChapterCnName give meaningful answers. instanceList and
        /// moorInstanceSubNum keep their contents across calls, so every call adds to them.
        /// </summary>
        public static void Init()
        {
            Scheduler.Add("副本模块初始化开始");
            // Only mainline rows enter instanceList, so CheckPoints, the chapter lists and
            // GetLastInstanceIndex cover mainline instances alone.
            foreach (IRow row in GameConfig_instance.instance.Values)
            {
                if (row.Query<string>("category") == "mainline")
                {
                    instanceList.Add(row.Query<string>("name"));
                }
            }
            // Orders mainline instances by their sort column, ascending; sorts 3, 1, 2 become 1,
            // 2, 3. Equal sorts compare as 0, and List.Sort is not stable, so the relative order
            // of equal sorts is unspecified.
            instanceList.Sort(delegate(string x, string y)
            {
                IRow rowx = GameConfig_instance.FindByName(x);
                IRow rowy = GameConfig_instance.FindByName(y);
                if (rowx.Query<int>("sort") < rowy.Query<int>("sort"))
                {
                    return -1;
                }
                else if (rowx.Query<int>("sort") > rowy.Query<int>("sort"))
                {
                    return 1;
                }
                return 0;
            });

            instanceInChapterList.Clear();
            // Takes every seventh sorted instance starting at position 6, which is the last of
            // each block of seven. With 20 instances that gives positions 6 and 13, and the final
            // partial block contributes nothing.
            for (int i = 6; i < instanceList.Count; i = i + 7)
            {
                instanceInChapterList.Add(instanceList[i]);
            }


            chapterEnList.Clear();
            // Chapter order is the order in which each belong value first appears in the sorted
            // instance list. ChapterEnable compares chapters by their index in this list.
            foreach (string instance in instanceList)
            {
                IRow instanceRow = GameConfig_instance.FindByName(instance);
                if (instanceRow == null) continue;

                string chapter = instanceRow.Query<string>("belong");
                if (!chapterEnList.Contains(chapter))
                {
                    chapterEnList.Add(chapter);
                }
            }

            //根据英文的章节名称来获取中文的章节名称
            chapterCnList.Clear();
            foreach (string chapterName in chapterEnList)
            {
                // Empty chapter names are skipped here but not in chapterNameDic below.
                // chapterCnList positions therefore line up with chapterEnList only while no
                // instance has an empty belong; CheckChapterFinished indexes across the two lists.
                if (string.IsNullOrEmpty(chapterName)) continue;
                chapterCnList.Add(GetCnNameByEn(chapterName));
            }
            //构建章节英文名称到中文名称的映射
            chapterNameDic.Clear();
            foreach (string chapterName in chapterEnList)
            {
                // Add cannot meet a duplicate key here because chapterEnList was de-duplicated
                // above.
                chapterNameDic.Add(chapterName, GetCnNameByEn(chapterName));
            }

            // around_rno is an LPC array in string form; each entry becomes a neighbouring room
            // number. A later row with the same rno replaces the earlier list.
            foreach (IRow logicmap in GameConfig_instance_logical_map.instance.Values)
            {
                logicMaps[logicmap.Query<int>("rno")] = new List<int>();
                LPCValue data
                    = LPCRestoreString.RestoreFromString(logicmap.Query<string>("around_rno"));
                foreach (LPCValue rno in data.AsArray.Values)
                {
                    logicMaps[logicmap.Query<int>("rno")].Add(rno.AsInt);
                }
            }
            // Caches, per final-bonus id, the Chinese instance name in slot 0 and the English name
            // in slot 1, preferring instance_en and falling back to worldmap. Ids whose instance
            // has no rno2instance row are removed again, so GetRoundCnName, GetIdByCn and
            // GetIdByEn never see them.
            foreach (IRow row in GameConfig_instance_final_bonus.instance.Values)
            {

                int id = row.Query<int>("id");
                instanceNames[id] = new string[2] { string.Empty, string.Empty };
                instanceNames[id][0] = row.Query<string>("instance");

                IRow rowMap = GameConfig_rno2instance.instance.FindByKey("instance", instanceNames[id][0]);
                if (rowMap != null)
                {
                    string worldMap = rowMap.Query<string>("instance_en");
                    if (!string.IsNullOrEmpty(worldMap))
                    {
                        instanceNames[id][1] = worldMap;
                    }
                    else
                    {
                        instanceNames[id][1] = rowMap.Query<string>("worldmap");
                    }
                }
                else
                {
                    instanceNames.Remove(id);
                }
            }
            // Counts moor-category instances per Chinese chapter name; isFinishMoor compares a
            // chapter's moor progress with this count. Every such row's belong needs an
            // instance_name row, because row2 is dereferenced without a check.
            foreach (IRow row in GameConfig_instance.instance.Values)
            {
                if (row.Query<string>("category") != "moor") continue;
                string instanceBelong = row.Query<string>("belong");
                IRow row2 = GameConfig_instance_name.instance.FindByKey("en", instanceBelong);
                string chapterCn = row2.Query<string>("cn");
                if (moorInstanceSubNum.ContainsKey(chapterCn))
                {
                    moorInstanceSubNum[chapterCn]++;
                }
                else
                {
                    moorInstanceSubNum[chapterCn] = 1;
                }
            }

            Scheduler.Add("副本模块初始化完成");
        }

        /// <summary>
        /// Takes a Chinese chapter name counted by Init. The dictionary indexer throws
        /// KeyNotFoundException for a chapter that has no moor instances.
        /// </summary>
        public static int GetMoorSubInstanceNum(string chapter)
        {
            return moorInstanceSubNum[chapter];
        }

        /// <summary>
        /// Resets every per-instance dictionary but leaves logicMaps, lastOpenedRno, eventOpen
        /// subscribers and the config-derived lists intact. UpdateDynamicLogicMap also calls this,
        /// so any state set before that call is lost.
        /// </summary>
        public static void Clear()
        {
            App.log.Print("退出副本,清理资源");
            dynamicLogicMap.Clear();
            openedList.Clear();
            arriveList.Clear();
            exploreBits.Clear();
            roomTypes.Clear();
            visibleData.Clear();
        }

        /// open列表（已探索和周边）
        public static int[] OpenedList
        {
            get
            {
                // Returns a fresh array of the keys, so callers cannot change openedList through
                // it. The order follows dictionary enumeration.
                return new List<int>(openedList.Keys).ToArray();
            }
        }

        /// <summary>
        /// A missing room and a room stored as false both count as closed.
        /// </summary>
        public static bool IsOpen(int rno)
        {
            return openedList.ContainsKey(rno) && openedList[rno];
        }

        ///获取副本前置
        public static string GetDependence(string instance)
        {
            // Returns an empty string when the instance has no dependence row.
            IRow row = GameConfig_instance_dependence.FindByName(instance);
            if(row == null)
            {
                return string.Empty;
            }
            return row.Query<string>("dependence");
        }

        /// <summary>
        /// Expects a mapping with an opened_rooms array. Each room is marked as arrived and open,
        /// and lastOpenedRno ends up as the last room in the array. eventOpen fires once per room,
        /// in array order, after that room's state is updated, so handlers already see it as open.
        /// A missing or non-array field changes nothing.
        /// </summary>
        public static void OpenRoom(LPCValue para)
        {
            LPCValue openedRooms = para.AsMapping["opened_rooms"];
            if (openedRooms == null || !openedRooms.IsArray)
            {
                return;
            }
            foreach (LPCValue val in openedRooms.AsArray.Values)
            {
                MarkArrive(val.AsInt);
                openedList[val.AsInt] = true;
                lastOpenedRno = val.AsInt;
                if (eventOpen != null)
                {
                    eventOpen(val.AsInt);
                }

            }
        }


        /// <summary>
        /// Replaces the dynamic adjacency with the dynamic_map mapping of room number to neighbour
        /// array. Because it calls Clear first, it also wipes opened, arrived, explore, room type
        /// and visible data, so it has to run before those setters for a new instance. A missing or
        /// non-mapping field leaves all of that state untouched.
        /// </summary>
        public static void UpdateDynamicLogicMap(LPCValue para)
        {
            LPCValue dynamicMap = para.AsMapping["dynamic_map"];
            if (dynamicMap == null || !dynamicMap.IsMapping)
            {
                return;
            }

            Clear();
            foreach (int key in dynamicMap.AsMapping.Keys)
            {
                dynamicLogicMap[key] = new List<int>();
                foreach (LPCValue val in dynamicMap.AsMapping[key].AsArray.Values)
                {
                    dynamicLogicMap[key].Add(val.AsInt);
                }
            }
        }


        ///是否是副本房间
        public static bool IsInstanceRoom(int rno)
        {
            // Parses the room's dbase string on every call. The room counts as an instance room
            // only when is_instance is present and nonzero; an unknown room gives false.
            IRow row = RoomM.GetRoomInfo(rno);
            if (row == null)
            {
                return false;
            }
            LPCValue dbase
                = LPCRestoreString.RestoreFromString(row.Query<string>("dbase"));
            return dbase.AsMapping.ContainsKey("is_instance")
                && dbase.AsMapping["is_instance"].AsInt != 0;
        }

        public static bool IsInInstance()
        {
            // Reads the current room from AroundM on each call, so the answer follows the player's
            // latest position.
            int rno = AroundM.dbase.Query<int>("current_room/rno");
            return IsInstanceRoom(rno);
        }

        public static bool IsInInstance(string instanceName)
        {
            // Compares the config name of the current room with instanceName exactly, case
            // included; an unknown room gives false.
            int rno = AroundM.dbase.Query<int>("current_room/rno");
            IRow row = RoomM.GetRoomInfo(rno);
            if (row != null && row.Query<string>("name") == instanceName)
            {
                return true;
            }
            return false;
        }

        ///副本列表
        public static string[] InstanceList
        {
            get
            {
                return instanceList.ToArray();
            }
        }

        /// <summary>
        /// Dynamic adjacency takes precedence over the static table. The dynamic branch returns a
        /// copy, but the static branch returns the list stored in logicMaps itself, so a caller
        /// that modifies the result changes the static map for every later lookup. An unknown room
        /// yields a new empty list.
        /// </summary>
        public static List<int> GetLogicMap(int rno)
        {
            List<int> ret = new List<int>();
            if (dynamicLogicMap.ContainsKey(rno))
            {
                ret.AddRange(dynamicLogicMap[rno]);
                return ret;
            }
            if (logicMaps.ContainsKey(rno))
            {
                return logicMaps[rno];
            }
            return ret;
        }


        /// <summary>
        /// Only rno1's neighbour list is checked, so the result can differ from IsAdjacent(rno2,
        /// rno1) when the adjacency data is not symmetric.
        /// </summary>
        public static bool IsAdjacent(int rno1, int rno2)
        {
            return GetLogicMap(rno1).Contains(rno2);
        }


        /// <summary>
        /// Integer division keeps the hundreds block: 12345 gives 12300. The rno2instance lookups
        /// below use this to match a room to its map through exit_rno.
        /// </summary>
        public static int GetBaseNo(int rno)
        {
            return (rno / 100) * 100;
        }

        /// <summary>
        /// Keeps the thousands block: 12345 gives 12000, which GetTerrain turns into map_12000.
        /// </summary>
        public static int GetInstanceNo(int rno)
        {
            return (rno / 1000) * 1000;
        }


        /// <summary>
        /// Returns the last two digits: 12345 gives 45.
        /// </summary>
        public static int GetBaseIndex(int rno)
        {
            return rno % 100;
        }


        public static string GetTerrain(int rno)
        {
            return string.Format("map_{0}", GetInstanceNo(rno));
        }

        /// <summary>
        /// Builds the key name_index; for example, ("abc", 2) gives abc_2. Returns the first
        /// rno2instance row whose instance_en equals that key or, for rows with no instance_en,
        /// whose worldmap equals it. The comparison is case-sensitive, and the result is null when
        /// no row matches.
        /// </summary>
        public static IRow GetInstanceInfo(string name, int index)
        {
            name = string.Format("{0}_{1}", name, index);
            foreach (IRow row in GameConfig_rno2instance.instance.Values)
            {
                string worldMap = row.Query<string>("instance_en");
                if (!string.IsNullOrEmpty(worldMap) && worldMap == name
                    || string.IsNullOrEmpty(worldMap) && row.Query<string>("worldmap") == name)
                {
                    return row;
                }
            }
            return null;
        }
        /// <summary>
        /// Returns the lowercased English name of the map that contains rno, taken from the first
        /// rno2instance row whose exit_rno shares rno's hundreds block; exit_rno 12301 matches rno
        /// 12345. instance_en is preferred and worldmap is the fallback; an empty result means no
        /// row matched.
        /// </summary>
        public static string GetNameEn(int rno)
        {
            foreach (IRow row in GameConfig_rno2instance.instance.Values)
            {
                if (row.Query<int>("exit_rno") / 100 * 100 == GetBaseNo(rno))
                {
                    if (!string.IsNullOrEmpty(row.Query<string>("instance_en")))
                    {
                        return row.Query<string>("instance_en").ToLower();
                    }
                    else
                    {
                        return row.Query<string>("worldmap").ToLower();
                    }
                }
            }
            return string.Empty;
        }

        /// <summary>
        /// The first row with the given Chinese instance name wins. Unlike GetNameEn, the result
        /// keeps its original case.
        /// </summary>
        public static string GetInstanceNameEn(string instanceCn)
        {
            foreach (IRow row in GameConfig_rno2instance.instance.Values)
            {
                if (row.Query<string>("instance") == instanceCn)
                {
                    if (!string.IsNullOrEmpty(row.Query<string>("instance_en")))
                    {
                        return row.Query<string>("instance_en");
                    }
                    return row.Query<string>("worldmap");
                }
            }
            return string.Empty;
        }


        /// <summary>
        /// Uses the same block match as GetNameEn but always returns the lowercased worldmap
        /// column, even for rows that have an instance_en.
        /// </summary>
        public static string GetWorldMapEn(int rno)
        {
            foreach (IRow row in GameConfig_rno2instance.instance.Values)
            {
                if (row.Query<int>("exit_rno") / 100 * 100 == GetBaseNo(rno))
                {
                    return row.Query<string>("worldmap").ToLower();
                }
            }
            return string.Empty;
        }

        /// <summary>
        /// Only the first row in rno's hundreds block decides; later rows for the same block are
        /// not consulted.
        /// </summary>
        public static bool IsMainLineMap(int rno)
        {
            foreach (IRow row in GameConfig_rno2instance.instance.Values)
            {
                if (row.Query<int>("exit_rno") / 100 * 100 == GetBaseNo(rno))
                {
                    int gameMode = row.Query<int>("game_mode");
                    return gameMode == 1 || gameMode == 5;
                }
            }
            return false;
        }

        /// <summary>
        /// True only for the exact exit room of a map, not for other rooms in the same hundreds
        /// block.
        /// </summary>
        public static bool IsExitRoom(int rno)
        {
            return rno == GetExitRoom(rno);
        }

        /// <summary>
        /// Returns the full exit_rno of the first row in the same hundreds block; rno 12345 with
        /// exit_rno 12301 gives 12301. Returns 0 when no row matches.
        /// </summary>
        public static int GetExitRoom(int rno)
        {
            foreach (IRow row in GameConfig_rno2instance.instance.Values)
            {
                if (row.Query<int>("exit_rno") / 100 * 100 == GetBaseNo(rno))
                {
                    return row.Query<int>("exit_rno");
                }
            }
            return 0;
        }

        /// <summary>
        /// Matches case-insensitively on instance_en, or on worldmap for rows without instance_en,
        /// and returns the instance column of the first match.
        /// </summary>
        public static string GetNameCN(string enName)
        {
            if (string.IsNullOrEmpty(enName))
            {
                return string.Empty;
            }

            foreach(IRow row in GameConfig_rno2instance.instance.Values)
            {
                string val = row.Query<string>("instance_en");
                if (row.Query<string>("worldmap").ToLower() == enName.ToLower() && string.IsNullOrEmpty(val)
                    || !string.IsNullOrEmpty(val) && val.ToLower() == enName.ToLower())
                {
                    return row.Query<string>("instance");
                }
            }
            return string.Empty;
        }

        /// <summary>
        /// Resolves the English name to the Chinese one, then returns that instance's vigor column.
        /// An unknown name at either step gives 0.
        /// </summary>
        public static int GetInstanceCost(string enName)
        {
            string cnName = GetNameCN(enName);
            IRow row = GameConfig_instance.FindByName(cnName);
            if(row == null)
            {
                return 0;
            }
            return row.Query<int>("vigor");
        }

        /// <summary>
        /// Uses the same matching rule as GetNameCN and returns the level column of the first
        /// match, or 0.
        /// </summary>
        public static int GetLevel(string enName, int mode)
        {
            foreach (IRow row in GameConfig_rno2instance.instance.Values)
            {
                string val = row.Query<string>("instance_en");
                if (string.IsNullOrEmpty(val) && row.Query<string>("worldmap").ToLower() == enName.ToLower()
                    || !string.IsNullOrEmpty(val) && val.ToLower() == enName.ToLower())
                {
                    return row.Query<int>("level");
                }
            }
            return 0;
        }

        /// <summary>
        /// Handlers receive one room number per call.
        /// </summary>
        public delegate void OpenHook(int rno);
        
        /// <summary>
        /// Raised by OpenRoom for each newly opened room. Subscriptions survive Clear, which does
        /// not touch this event.
        /// </summary>
        public static event OpenHook eventOpen;

        ///副本每回合中英文名字的缓存
        private static Dictionary<int, string[]> instanceNames
            = new Dictionary<int, string[]>();
        /// <summary>
        /// Number of moor-category instances per Chinese chapter name, filled by Init and read by
        /// GetMoorSubInstanceNum.
        /// </summary>
        private static Dictionary<string, int> moorInstanceSubNum
             = new Dictionary<string, int>();

        /// <summary>
        /// Returns slot 0 of the pair cached by Init. Ids removed during Init return an empty
        /// string, just like unknown ids.
        /// </summary>
        public static string GetRoundCnName(int id)
        {
            if (instanceNames.ContainsKey(id))
            {
                return instanceNames[id][0];
            }
            return string.Empty;
        }

        /// <summary>
        /// Linear search over the cache; when several ids share a name, the first one the
        /// dictionary enumerates wins. 0 doubles as the not-found result.
        /// </summary>
        public static int GetIdByCn(string cn)
        {
            foreach (int id in instanceNames.Keys)
            {
                if (instanceNames[id][0] == cn)
                {
                    return id;
                }
            }
            return 0;
        }

        /// <summary>
        /// Compares slot 1 exactly, case included, so the name has to be given as stored rather
        /// than the lowercased result of GetNameEn.
        /// </summary>
        public static int GetIdByEn(string en)
        {
            foreach (int id in instanceNames.Keys)
            {
                if (instanceNames[id][1] == en)
                {
                    return id;
                }
            }
            return 0;
        }

        public static string GetRoundProgress(int id)
        {
            // Returns the step column of the final-bonus row, or an empty string for an unknown
            // id.
            IRow row = GameConfig_instance_final_bonus.FindById(id);
            if (row == null)
            {
                return string.Empty;
            }
            return row.Query<string>("step");
        }

        /// <summary>
        /// 判断副本是否已经完成
        /// </summary>
        /// <param name="instanceCn">副本的cn表名称</param>
        public static bool IsInstanceFinished(string instanceCn)
        {
            // Only instances recorded as FINISH count. Instances outside the mainline list never
            // appear in CheckPoints and so report false.
            if (CheckPoints.ContainsKey(instanceCn) && CheckPoints[instanceCn] == CP_STATUS_FINISH)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// 判断副本是否解锁
        /// </summary>
        /// <param name="instanceCn">副本在副本名列表中对应的name</param>
        public static bool IsInstanceEnable(string instanceCn)
        {
            // Needs an open chapter and a checkpoint other than FORBID. CheckPoints is rebuilt on
            // every access, so this builds it twice. For example, if mainline_cp names the third
            // instance, the fourth is START and is enabled when its chapter is open, while the
            // fifth is FORBID.
            if (ChapterEnable(GetChapterByInstanceName(instanceCn))
                && CheckPoints.ContainsKey(instanceCn)
                && CheckPoints[instanceCn] != CP_STATUS_FORBID)
            {
                return true;
            }
            return false;
        }
        /// <summary>
        /// 判断章节是否解锁
        /// </summary>
        /// <param name="chapterName">章节的英文名称</param>
        public static bool ChapterEnable(string chapterName)
        {
            // chapter_cp holds the Chinese name of the furthest opened chapter; when it is missing
            // or empty, the first chapter is assumed. Both names are then located in
            // chapterEnList, and a chapter is open when it does not come after the opened one; an
            // opened index of 2 opens indices 0 to 2. A name absent from the list gets index -1,
            // which is never greater than indexA, so it counts as open.
            bool isChapterOpen = false;

            LPCValue lpcChapterCp = ME.user.Query<LPCValue>("chapter_cp");

            string openedChapterName = lpcChapterCp == null ? string.Empty : lpcChapterCp.AsString;
            if (lpcChapterCp == null || string.IsNullOrEmpty(lpcChapterCp.AsString))
            {
                openedChapterName = GetFirstChapterCnName();
            }
            string openedChapterEnName = GetEnNameByCn(openedChapterName);

            int indexA = chapterEnList.IndexOf(openedChapterEnName);
            int indexB = chapterEnList.IndexOf(chapterName);
            if (indexB <= indexA)
            {
                isChapterOpen = true;
            }
            return isChapterOpen;
        }

        /// <summary>
        /// 获取副本某个回合的描述信息
        /// </summary>
        /// <param name="id">副本中回合的指定</param>
        public static string GetRoundBonusDesc(int id)
        {
            // Returns the desc column of the final-bonus row, or an empty string for an unknown
            // id.
            IRow row = GameConfig_instance_final_bonus.FindById(id);
            if (row == null)
            {
                return string.Empty;
            }
            return row.Query<string>("desc");
        }

        /// <summary>
        /// 通过副本回合的ID获取对应副本中文名称
        /// </summary>
        /// <param name="id">副本中回合的指定</param>
        public static string GetInstanceNameByBonusID(int id)
        {
            // Returns the instance column of the final-bonus row, or an empty string for an
            // unknown id.
            IRow row = GameConfig_instance_final_bonus.FindById(id);
            if (row == null)
            {
                return string.Empty;
            }
            return row.Query<string>("instance");
        }

        /// <summary>
        /// 判断章节是否已完成(当章节解锁时副本未完成的情况下查询使用)
        /// </summary>
        /// <param name="chapterName">章节的英文名称</param>
        public static bool CheckChapterFinished(string chapterName)
        {
            // Also accepts a Chinese chapter name. When the name is found only in chapterCnList,
            // the same position in chapterEnList supplies the English name, which relies on the
            // two lists staying aligned.
            if(!chapterEnList.Contains(chapterName) && chapterCnList.Contains(chapterName))
            {
                chapterName = chapterEnList[chapterCnList.IndexOf(chapterName)];
            }
            //取出章节下的所有关卡名称（中文）
            List<string> instanceNameList = GetInstanceNameListByChapter(chapterName);
            List<string> instanceNameExistList = new List<string>();

            // ins_bonus is an array indexed by round id minus one, so element 0 belongs to
            // final-bonus id 1.
            LPCValue lpcBonusList = ME.user.Query<LPCValue>("ins_bonus");
            if (lpcBonusList == null || lpcBonusList.AsArray == null) return false;     //table为nil的情况下，为章节未解锁时再次打开界面（无关卡进度数据）
            //遍历玩家更新的副本数据（lpcBonusList值不为nil）
            for (int i = 0; i < lpcBonusList.AsArray.Count; i++)
            {
                string key = GetRoundCnName(i + 1);
                //检查玩家数据中是否含有当前章节中的副本领取信息,若有且包含在章节下的副本名称列表instanceNameList中，将earchInstanceName存至新的一个表instanceNameExistList中，用以判断章节已通关
                if ((lpcBonusList.AsArray[i].AsInt & 0x1) == 1 && instanceNameList.Contains(key) && !instanceNameExistList.Contains(key))
                {
                    instanceNameExistList.Add(key);
                }
            }
            //do not conclude the chapter when there is no instance in certain chapter
            //章节进度中中存在副本名称，且完成状态为为1的数量等于章节下的副本数量，说明次章节已经通关
            if (instanceNameExistList.Count != instanceNameList.Count || instanceNameList.Count == 0)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// 通过副本名称获取对应章节名称
        /// </summary>
        /// <param name="instanceCnName">副本的cn表名称</param>
        public static string GetChapterByInstanceName(string instanceCnName)
        {
            // The first instance row with this exact name decides. Its belong column holds the
            // chapter name that Init puts into chapterEnList.
            foreach (IRow row in GameConfig_instance.instance.Values)
            {
                if (row.Query<string>("name") == instanceCnName)
                {
                    return row.Query<string>("belong");
                }
            }
            return string.Empty;
        }

        /// <summary>
        /// 通过章节名称获取章节中副本名称列表
        /// </summary>
        /// <param name="chapterName">章节名称</param>
        public static List<string> GetInstanceNameListByChapter(string chapterName)
        {
            // Unlike instanceList, this includes every category whose belong matches, in table
            // enumeration order. CheckChapterFinished therefore counts non-mainline instances of
            // the chapter too.
            List<string> names = new List<string>();
            foreach (IRow row in GameConfig_instance.instance.Values)
            {
                if (row.Query<string>("belong") == chapterName)
                {
                    names.Add(row.Query<string>("name"));
                }
            }
            return names;
        }

        /// <summary>
        /// 通过副本名称获取副本回合描述列表
        /// </summary>
        /// <param name="cnName">副本的中文名称</param>
        public static List<string> GetRoundDescByName(string cnName)
        {
            // Collects desc for every final-bonus row of the instance, in table order.
            List<string> descs = new List<string>();
            foreach (IRow row in GameConfig_instance_final_bonus.instance.Values)
            {
                if (row.Query<string>("instance").Equals(cnName))
                {
                    descs.Add(row.Query<string>("desc"));
                }
            }
            return descs;
        }

        /// <summary>
        /// 通过副本名称获取副本回合ID列表
        /// </summary>
        /// <param name="cnName">副本的中文名称</param>
        public static List<int> GetRoundBonusIDByName(string cnName)
        {
            // Scans the same table in the same way as GetRoundDescByName, so the two lists line up
            // position by position.
            List<int> ids = new List<int>();
            foreach (IRow row in GameConfig_instance_final_bonus.instance.Values)
            {
                if (row.Query<string>("instance").Equals(cnName))
                {
                    ids.Add(row.Query<int>("id"));
                }
            }
            return ids;
        }

        /// <summary>
        /// 获取副本通关奖励数据
        /// </summary>
        /// <param name="id">副本中回合的指定</param>
        public static LPCValue GetRoundBonusCount(int id)
        {
            // Parses bonus_para from its LPC string form on every call; returns null for an
            // unknown id.
            IRow row = GameConfig_instance_final_bonus.FindById(id);
            if (row == null)
            {
                return null;
            }
            string data = row.Query<string>("bonus_para");
            return LPCRestoreString.RestoreFromString(data);
        }

        /// <summary>
        /// 获取经典副本版块的副本推荐等级
        /// </summary>
        /// <param name="cnNames">副本的中文名称</param>
        public static int GetRoundLevel(string cnNames)
        {
            // Returns the request_level column of the instance row, or 0 when the name is unknown.
            IRow row = GameConfig_instance.FindByName(cnNames);
            if (row == null)
            {
                return 0;
            }
            return row.Query<int>("request_level");
        }

        /// <summary>
        /// 获取同一物品通关奖励
        /// </summary>
        /// <param name="enName">外界地图的英文表名称</param>
        /// <param name="progressName">副本关卡的英文表名称</param>
        public static LPCValue GetInstanceBonus(string enName, string progressName)
        {
            // Scans the whole group table without stopping, so when several rows match both group
            // and step, the last one wins. Returns null when no row matches.
            LPCValue data = null;
            foreach (IRow row in GameConfig_instance_group_final_bonus.instance.Values)
            {
                if (row.Query<string>("group").Equals(enName) && row.Query<string>("step").Equals(progressName))
                {
                    data = LPCRestoreString.RestoreFromString(row.Query<string>("bonus_para"));
                }
            }
            return data;
        }
       
        /// <summary>
        /// 获取档次副本地图的所有房间rno
        /// </summary>
        /// <param name="rno">当前rno或曾经到过的rno</param>
        public static int[] GetRoomList(int rno)
        {
            // Scans only the static logicMaps keys, so rooms known only from the dynamic map are
            // not listed. For rno 12345, every key from 12300 to 12399 is returned.
            int HundredNo = GetBaseNo(rno);
            List<int> roomList = new List<int>();
            foreach (int n in logicMaps.Keys)
            {
                if (n / 100 * 100 == HundredNo)
                {
                    roomList.Add(n);
                }
            }
            return roomList.ToArray();
        }

        /// <summary>
        /// 获取玩家副本进度
        /// 0：开始
        /// 1：完成
        /// 2：未解锁
        /// </summary>
        public static Dictionary<string, int> CheckPoints
        {
            get
            {
                // mainline_cp is the name of the latest recorded mainline instance. The dictionary
                // is rebuilt from it on every access, so each caller gets its own copy to modify.
                LPCValue lpc = ME.user.Query<LPCValue>("mainline_cp");
                string str = string.Empty;
                if (lpc != null)
                {
                    str = lpc.AsString;
                }
                Dictionary<string, int> dic = new Dictionary<string, int>();
                //默认添加第一个副本
                if (str == string.Empty)
                {
                    // With no record, only the first sorted instance is returned, as START; this
                    // needs a non-empty instanceList.
                    dic.Add(instanceList[0], CP_STATUS_START);
                    return dic;
                }
                //检查玩家记录的副本信息列表中是否存在此副本
                int index = -1;
                // A name that is not in instanceList leaves index at -1, and the loop below breaks
                // at once, so an empty dictionary is returned.
                if (instanceList.Contains(str))
                {
                    index = instanceList.IndexOf(str);
                }
                //依次检查副本列表的副本名称，比较添加到CP_STATUS_FORBID,COMPLETE,START中
                foreach (string instance in instanceList)
                {
                    //当副本名称列表不存在玩家已完成的副本时，默认返回
                    if (index == -1)
                    {
                        break;
                    }
                    if (string.IsNullOrEmpty(instance)) continue;
                    //添加玩家已完成的副本（包括当前正闯荡的副本）
                    if (instanceList.IndexOf(instance) <= index)
                    {
                        dic.Add(instance, CP_STATUS_FINISH); 
                    }
                    else if (instanceList.IndexOf(instance) == index + 1)//添加闯荡通关章节后的副本，但未解锁的副本
                    {
                        dic.Add(instance, CP_STATUS_START); 
                    }
                    else//添加未解锁关卡进度，
                    {
                        dic.Add(instance, CP_STATUS_FORBID); 
                    }
                }
                return dic;
            }
        }

        ///标记已到过的房间
        public static void MarkArrive(int rno)
        {
            // Within this class, arrival is set only here, through OpenRoom, and is reset only by
            // Clear.
            arriveList[rno] = true;
        }

        ///房间是否是到过房间
        public static bool IsArrive(int rno)
        {
            if (arriveList.ContainsKey(rno))
            {
                return arriveList[rno];
            }
            return false;
        }

        ///取得副本描述  （指定回合的几个副本描述）
        public static List<string> GetDesc(string cnName)
        {
            // Splits the desc column on the two-character sequence backslash n, not on a real
            // newline, and keeps empty pieces. An unknown instance gives an empty list.
            List<string> desc = new List<string>();
            IRow row = GameConfig_instance.FindByName(cnName);
            if (row == null)
            {
                return desc;
            }
            string instanceDesc = row.Query<string>("desc");
            string[] values = instanceDesc.Split(new string[1] { "\\n" }, StringSplitOptions.None);
            for (int i = 0; i < values.Length; ++i)
            {
                desc.Add(values[i]);
            }
            return desc;
        }

        ///设置探索比特
        public static void SetExploreBits(LPCValue para)
        {
            // Merges the explore_bits mapping into the existing entries instead of replacing them.
            // Rooms missing from a payload keep their old bits until Clear or UpdateExploreBit
            // removes them.
            if (para == null || !para.IsMapping)
            {
                return;
            }
            LPCValue exploresBits = para.AsMapping["explore_bits"];
            if (exploresBits == null || !exploresBits.IsMapping)
            {
                return;
            }
            foreach (int rno in exploresBits.AsMapping.Keys)
            {
                exploreBits[rno] = exploresBits.AsMapping[rno].AsInt;
            }
        }

        /// <summary>
        /// Removing the entry makes GetExplore report 0, so neither flag is set afterwards.
        /// </summary>
        public static void UpdateExploreBit(int rno)
        {
            if (exploreBits.ContainsKey(rno))
            {
                exploreBits.Remove(rno);
            }
        }

        /// <summary>
        /// Returns 0 for rooms without an entry, which reads as no flags set.
        /// </summary>
        public static int GetExplore(int rno)
        {
            int explore;
            if (exploreBits.TryGetValue(rno, out explore))
            {
                return explore;
            }
            return 0;
        }

        public static bool IsExplore(int rno)
        {
            int explore = GetExplore(rno);
            // For example, values 3 and 2 have bit 1 set and return true; 1 does not.
            return (explore & BIT_CREATE_EXPLORE) == BIT_CREATE_EXPLORE;
        }

        /// <summary>
        /// Acts only when the explore bit is set, so the XOR turns it off and never on. A value of
        /// 3 becomes 1, which keeps the monster bit.
        /// </summary>
        public static void ClearExplore(int rno)
        {
            if (!IsExplore(rno))
            {
                return;
            }
            int explore = exploreBits[rno];
            exploreBits[rno] = explore ^ BIT_CREATE_EXPLORE;
        }


        /// <summary>
        /// Takes the mapping itself, not a field inside it, and merges each room's packed value
        /// into roomTypes.
        /// </summary>
        public static void SetRoomType(LPCValue para)
        {
            if (para == null || !para.IsMapping)
            {
                return;
            }
            foreach (int rno in para.AsMapping.Keys)
            {
                roomTypes[rno] = para.AsMapping[rno].AsInt;
            }
        }

        /// <summary>
        /// The stored value packs the type above two scale bits: 22 gives 22 &gt;&gt; 2 = 5, which
        /// is INSTANCE_ROOM_TYPE_MONSTER.
        /// </summary>
        public static int GetRoomType(int rno)
        {
            if (roomTypes.ContainsKey(rno))
            {
                return (roomTypes[rno] >> 2);
            }
            return INSTANCE_ROOM_TYPE_NORMAL;
        }

        ///获取房间规模
        public static int GetRoomScale(int rno)
        {
            // The low two bits give the scale: 22 % 4 = 2, which is INSTANCE_EVENT_SCALE_NORMAL.
            // Rooms without an entry count as small.
            if (roomTypes.ContainsKey(rno))
            {
                return (roomTypes[rno] % (1 << 2));
            }
            return INSTANCE_EVENT_SCALE_SMALL;
        }

        /// <summary>
        /// Each array element goes through AddVisibleData, so the first entry for a room wins.
        /// Later entries for the same room, even in the same payload, are ignored until Clear.
        /// </summary>
        public static void SetVisibleData(LPCValue para)
        {
            if (para == null || !para.IsArray)
            {
                return;
            }
            foreach (LPCValue val in para.AsArray.Values)
            {
                AddVisibleData(val);
            }
        }

        public static Dbase GetVisibleData(int rno)
        {
            // TryGetValue leaves db null for an unknown room, so callers get null rather than an
            // exception.
            Dbase db;
            visibleData.TryGetValue(rno, out db);
            return db;
        }

        public static Dictionary<int, Dbase> GetVisibleData()
        {
            // Returns the live dictionary, not a copy, so Clear also empties what callers already
            // hold.
            return visibleData;
        }

        private static void AddVisibleData(LPCValue data)
        {
            // The room number comes from the rno field inside the payload itself.
            Dbase db = new Dbase(data.AsMapping);
            int rno = db.Query<int>("rno");
            if (visibleData.ContainsKey(rno))
            {
                return;
            }
            // Faith rooms with a non-empty rid also get an NPC created from the raw mapping.
            // Because duplicates return above, this happens at most once per room until Clear.
            if (db.Query<int>("type") == INSTANCE_ROOM_TYPE_EVENT_FAITH)
            {
                string name = db.Query<string>("rid");
                if (name != string.Empty)
                {
                    PropertyM.CreateNPC(name, data.AsMapping);
                }
            }
            visibleData[rno] = db;
        }

        //获取副本中当指定副本章节下各回合列表
        public static List<string> GetWildInstanceRoundNameList(string instanceName)
        {
            // Returns the rows of the given chapter across all categories, sorted by sort
            // ascending; sorts 20, 5 and 12 give names in the order 5, 12, 20.
            List<string> roundList = new List<string>();
            List<IRow> rows = new List<IRow>();
            foreach (IRow row in GameConfig_instance.instance.Values)
            {
                if (row.Query<string>("belong") == instanceName)
                {
                    rows.Add(row);
                }
            }
            rows.Sort(
                        delegate(IRow x, IRow y)
                            {
                                if (x.Query<int>("sort") > y.Query<int>("sort"))
                                {
                                    return 1;
                                }
                                else if (x.Query<int>("sort") < y.Query<int>("sort"))
                                {
                                    return -1;
                                }
                                return 0;
                            }
                    );
            foreach (IRow row in rows)
            {
                roundList.Add(row.Query<string>("name"));
            }
            return roundList;
        }

        //副本类型
        public enum InstanceType
        {
            /// <summary>
            /// Normal is an alias of NORMAL, so the members after it continue from 0: Elite is 1,
            /// ABYSS 2, DEMONCITY 3, WILDERNESS 4, FestivalActivity 5 and WEEKEND 6.
            /// </summary>
            NORMAL = 0,
            Normal = NORMAL,
            Elite,
            ABYSS,
            DEMONCITY,
            WILDERNESS,
            FestivalActivity,
            WEEKEND,
        }

        //是否是野外冒险种的副本
        public static bool isMoorInstance(string enName)
        {
            // An English chapter name counts as moor when instance_name maps it to a Chinese name
            // that has a row in the moor table.
            if (GameConfig_instance_name.instance.FindByKey("en", enName) == null)
            {
                return false;
            }
            string instanceChapterCn = GameConfig_instance_name.instance.FindByKey("en", enName).Query<string>("cn");
            if (GameConfig_moor.instance.FindByKey("chapter", instanceChapterCn) == null)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Starts at -1, the same value as MoorNoneBonus.
        /// </summary>
        public static int curMoorBonusType = -1;
        /// <summary>
        /// OpenMoorList, NewMoorList and OpenMoorDic are shared buffers that the methods below
        /// clear and refill, so a list returned earlier changes on the next call.
        /// </summary>
        public static List<int> OpenMoorList = new List<int>();
        public static List<int> NewMoorList = new List<int>();
        public static Dictionary<int, int> OpenMoorDic = new Dictionary<int, int>();
        // 传入进度数据和要匹配的进度状态
        public static List<int> GetMoorInstanceIndexList(byte[] buff, int status)
        {
            // Each byte holds two four-bit values, high nibble first, numbered from 1; byte 0x2F
            // gives index 1 the value 2 and index 2 the value 15. Indices whose value equals
            // status are collected into OpenMoorList, which overwrites what
            // GetActiveMoorInstanceList left there.
            int Index = 0;
            OpenMoorList.Clear();
            for (int i = 0; i < buff.Length; i++)
            {
                Index++;
                if (((buff[i] & 0xf0) >> 4) == status)
                {
                    OpenMoorList.Add(Index);
                }
                Index++;
                if (((buff[i] & 0x0f)) == status)
                {
                    OpenMoorList.Add(Index);
                }
            }
            return OpenMoorList;
        }

        /// <summary>
        /// Calls GetNewMoorInstanceList before refreshing OpenMoorList, so NewMoorList holds
        /// indices that are nonzero now but were absent from the previous list; on the first call
        /// every nonzero index counts as new. moor_cp must exist, because AsBuffer is read from the
        /// query result directly.
        /// </summary>
        public static List<int> GetActiveMoorInstanceList()
        {
            int Index = 0;
            GetNewMoorInstanceList();
            byte[] buff = ME.user.dbase.Query<LPCValue>("moor_cp").AsBuffer;
            OpenMoorList.Clear();
            if (buff == null) return OpenMoorList;
            for (int i = 0; i < buff.Length; i++)
            {
                Index++;
                // Any nonzero nibble counts as active; with the buffer 0x30, only index 1 is
                // returned.
                if (((buff[i] & 0xf0) >> 4) != 0)
                {
                    OpenMoorList.Add(Index);
                }
                Index++;
                if (((buff[i] & 0x0f)) != 0)
                {
                    OpenMoorList.Add(Index);
                }
            }
            return OpenMoorList;
        }

        /// <summary>
        /// Compares against OpenMoorList as it currently stands. That is whatever the last call
        /// left there, including a status-filtered list from GetMoorInstanceIndexList.
        /// </summary>
        public static List<int> GetNewMoorInstanceList()
        {
            int Index = 0;
            byte[] buff = ME.user.dbase.Query<LPCValue>("moor_cp").AsBuffer;
            NewMoorList.Clear();
            if (buff == null) return NewMoorList;
            for (int i = 0; i < buff.Length; i++)
            {
                Index++;
                if (((buff[i] & 0xf0) >> 4) != 0)
                {
                    if (!OpenMoorList.Contains(Index))
                    {
                        NewMoorList.Add(Index);
                    }
                }
                Index++;
                if (((buff[i] & 0x0f)) != 0)
                {
                    if (!OpenMoorList.Contains(Index))
                    {
                        NewMoorList.Add(Index);
                    }
                }
            }
            return NewMoorList;
        }

        /// <summary>
        /// Maps every index to its nibble, zeros included, so the dictionary has twice as many
        /// entries as the buffer has bytes. It is empty when there is no buffer.
        /// </summary>
        public static Dictionary<int, int> GetAtiveMoor2Progress()
        {
            int Index = 0;
            OpenMoorDic.Clear();
            byte[] buff = ME.user.dbase.Query<LPCValue>("moor_cp").AsBuffer;
            if (buff == null) return OpenMoorDic;
            for (int i = 0; i < buff.Length; i++)
            {
                Index++;
                OpenMoorDic.Add(Index, (buff[i] & 0xf0) >> 4);
                Index++;
                OpenMoorDic.Add(Index, buff[i] & 0x0f);
            }
            return OpenMoorDic;
        }

        /// <summary>
        /// Walks the nibbles up to the 1-based index: index 3 reads the high nibble of byte 1, and
        /// index 4 reads its low nibble. Indices of 0 or below, or past the buffer, give 0.
        /// </summary>
        public static int GetMoorInstanceProgress(int index)
        {
            int Index = 0;
            byte[] buff = ME.user.dbase.Query<LPCValue>("moor_cp").AsBuffer;
            if (buff == null) return 0;
            for (int i = 0; i < buff.Length; i++)
            {
                Index++;
                if (Index == index)
                {
                    return ((buff[i] & 0xf0) >> 4);
                }
                Index++;
                if (Index == index)
                {
                    return ((buff[i] & 0x0f));
                }
            }
            return 0;
        }

        /// <summary>
        /// Accepts an English name, mapped through instance_name, or a Chinese name used as given.
        /// The chapter's order in the moor table selects its nibble in moor_cp, and the chapter is
        /// finished when that value equals the number of moor instances counted by Init, for
        /// example 5 of 5. Progress 0 returns false before the count is read. The moor row must
        /// exist, since FindByKey's result is dereferenced directly.
        /// </summary>
        public static bool isFinishMoor(string moorName)
        {
            string moorNameCn = string.Empty;
            IRow row = GameConfig_instance_name.instance.FindByKey("en", moorName);
            if (row == null)
            {
                moorNameCn = moorName;
            }
            else
            {
                moorNameCn = row.Query<string>("cn");
            }
            int chapterOrder = GameConfig_moor.instance.FindByKey("chapter", moorNameCn).Query<int>("order");
            //当前地图野外探险的进度
            int moorInstanceProgress = InstanceM.GetMoorInstanceProgress(chapterOrder);
            if (moorInstanceProgress == 0) return false;
            int subInstanceNum = GetMoorSubInstanceNum(moorNameCn);
            if (moorInstanceProgress == subInstanceNum)
            {
                return true;
            }
            return false;
        }

        public static bool IsMoorInstanceFinished(string instanceName)
        {
            InstancePanel_Data instanceData = new InstancePanel_Data(instanceName, InstanceM.InstanceType.WILDERNESS);
            if (instanceData == null) return false;
            // bState ends true only when every non-null round reports HasRecvBonus; an instance
            // with no rounds leaves it false.
            bool bState = false;
            foreach (InstanceMapRound mapRound in instanceData.rounds)
            {
                if (mapRound == null) continue;
                if (!mapRound.HasRecvBonus())
                {
                    bState = false;
                    break;
                }
                else
                {
                    bState = true;
                }
            }
            // All conditions must hold: perfect progress at least equal to the round count, a
            // finished moor chapter, all bonuses received for the three item keys, and every
            // round's bonus received.
            if (instanceData.PerfectProgress >= instanceData.rounds.Count && isFinishMoor(instanceName)
                && instanceData.HasRevAllBonus(L.InstancePanel_Item_5) && instanceData.HasRevAllBonus(L.InstancePanel_Item_6)
                && instanceData.HasRevAllBonus(L.InstancePanel_Item_7) && bState)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// 野外探险宠物表
        /// </summary>
        public static int GetMoorPetHeroID(string moorName)
        {
            // Converts the English chapter name to Chinese through instance_name, then reads the
            // pet column of that chapter's moor row; both rows must exist. The other GetMoor...ID
            // helpers below use the same two lookups with a different column.
            int petID = 0;
            string enName = GameConfig_instance_name.instance.FindByKey("en", moorName).Query<string>("cn");
            petID = GameConfig_moor.instance.FindByKey("chapter", enName).Query<int>("pet");
            return petID;
        }

        /// <summary>
        /// 野外探险拼图表id
        /// </summary>
        public static int GetMoorRigsawID(string moorName)
        {
            // Reads the jigsaw column through the same English-to-Chinese lookup.
            int jigsawId = 0;
            string enName = GameConfig_instance_name.instance.FindByKey("en", moorName).Query<string>("cn");
            jigsawId = GameConfig_moor.instance.FindByKey("chapter", enName).Query<int>("jigsaw");
            return jigsawId;
        }

        /// <summary>
        /// Reads the evaluate column through the same English-to-Chinese lookup.
        /// </summary>
        public static int GetPetEvaluateID(string moorName)
        {
            int evaluateId = 0;
            string enName = GameConfig_instance_name.instance.FindByKey("en", moorName).Query<string>("cn");
            evaluateId = GameConfig_moor.instance.FindByKey("chapter", enName).Query<int>("evaluate");
            return evaluateId;
        }

        public static int GetMoorRigsawIDByCn(string moorName)
        {
            int jigsawId = 0;
            // Takes the Chinese chapter name directly, skipping the instance_name lookup that
            // GetMoorRigsawID performs.
            jigsawId = GameConfig_moor.instance.FindByKey("chapter", moorName).Query<int>("jigsaw");
            return jigsawId;
        }

        public static int GetMoorEnhanceID(string moorName)
        {
            int enhanceId = 0;
            string enName = GameConfig_instance_name.instance.FindByKey("en", moorName).Query<string>("cn");
            enhanceId = GameConfig_moor.instance.FindByKey("chapter", enName).Query<int>("enhance");
            return enhanceId;
        }

        //获取萃取英雄
        public static int GetMoorExtractID(string moorName)
        {
            // Reads the extract column; the moorName argument is the English chapter name.
            int extractId = 0;
            string enName = GameConfig_instance_name.instance.FindByKey("en", moorName).Query<string>("cn");
            extractId = GameConfig_moor.instance.FindByKey("chapter", enName).Query<int>("extract");
            return extractId;
        }
        //获取兑换英雄
        public static int GetMoorExchangeID(string moorName)
        {
            // Reads the exchange column; the moorName argument is the English chapter name.
            int exchengeId = 0;
            string enName = GameConfig_instance_name.instance.FindByKey("en", moorName).Query<string>("cn");
            exchengeId = GameConfig_moor.instance.FindByKey("chapter", enName).Query<int>("exchange");
            return exchengeId;
        }

        //获取结晶兑换ID
        public static int GetMoorFruitID(string moorName)
        {
            // Reads the fruit column; the moorName argument is the English chapter name.
            int fruitId = 0;
            string enName = GameConfig_instance_name.instance.FindByKey("en", moorName).Query<string>("cn");
            fruitId = GameConfig_moor.instance.FindByKey("chapter", enName).Query<int>("fruit");
            return fruitId;
        }

        /// <summary>
        /// Reads the grab column; the moorName argument is the English chapter name.
        /// </summary>
        public static int GetMoorGrabID(string moorName)
        {
            int grab = 0;
            string enName = GameConfig_instance_name.instance.FindByKey("en", moorName).Query<string>("cn");
            grab = GameConfig_moor.instance.FindByKey("chapter", enName).Query<int>("grab");
            return grab;
        }

        //获取当前地图探险特效
        public static string GetMoorEventIcon(int theOrder)
        {
            // Scans every moor row without stopping, so when several rows share the order, the
            // last one's explore_icon is returned. Returns an empty string when none match.
            string moorEventIcon = string.Empty;
            foreach (IRow row in GameConfig_moor.instance.Values)
            {
                int chapterOrder = row.Query<int>("order");
                if (theOrder == chapterOrder)
                {
                    moorEventIcon = row.Query<string>("explore_icon");
                }
            }
            return moorEventIcon;
        }

        /// <summary>
        /// event_info is an array of mappings. Returns the icon of the last entry whose bonus_type
        /// is bgmap, or an empty string when there is none or event_info is missing.
        /// </summary>
        public static string GetMoorEventIcon(LPCValue specialBonus)
        {
            if (specialBonus == null)
            {
                return string.Empty;
            }
            string icon = string.Empty;

            LPCValue bonusInfo = specialBonus.AsMapping["event_info"];
            if (bonusInfo != null)
            {
                int len = bonusInfo.AsArray.Count;

                for (int i = 0; i < len; i++)
                {
                    LPCValue varItem = bonusInfo.AsArray[i];
                    if (varItem.AsMapping["bonus_type"].AsString == "bgmap")
                    {
                        icon = varItem.AsMapping["icon"].AsString;
                    }
                }
            }
            return icon;
        }

        public static string GetMoorEventDescBySpecialBonus(LPCValue specialBonus)
        {
            if (specialBonus == null)
            {
                return string.Empty;
            }
            // eventID stays 0 when no entry has bonus_type event, and the row looked up for id 0
            // then decides the result. When several event entries exist, the last one is used.
            int eventID = 0;
            string eventDesc = string.Empty;

            LPCValue bonusInfo = specialBonus.AsMapping["event_info"];
            if (bonusInfo != null)
            {
                int len = bonusInfo.AsArray.Count;

                for (int i = 0; i < len; i++)
                {
                    LPCValue varItem = bonusInfo.AsArray[i];
                    if (varItem.AsMapping["bonus_type"].AsString == "event")
                    {
                        eventID = varItem.AsMapping["event_id"].AsInt;
                    }
                }
            }
            IRow row = GameConfig_moor_explore_special.instance.FindByKey("event_id", eventID);

            if (row != null)
            {
                eventDesc = row.Query<string>("desc");
            }
            return eventDesc;
        }

        //获取当前地图探险文字描述
        public static string GetMoorEventDesc(int theOrder)
        {
            // Uses the same last-match scan as GetMoorEventIcon(int) but reads explore_dese.
            string moorEventDesc = string.Empty;
            foreach (IRow row in GameConfig_moor.instance.Values)
            {
                int chapterOrder = row.Query<int>("order");
                if (theOrder == chapterOrder)
                {
                    moorEventDesc = row.Query<string>("explore_dese");
                }
            }
            return moorEventDesc;
        }

        public static string GetMoorNormalBonusEventIcon(int id)
        {
            string icon = string.Empty;
            // Ids above the table's row count are clamped to it; with 8 rows, id 12 reads row 8.
            // Ids are not clamped from below, and a missing row gives an empty string.
            int maxID = GameConfig_moor_normal_event.instance.Count;
            if (id > maxID) id = maxID;
            IRow row = GameConfig_moor_normal_event.instance.FindByKey("id", id);
            if (row != null)
            {
                icon = row.Query<string>("icon");
            }
            return icon;
        }

        /// 获得描述信息
        public static string GetMoorNormalBonusEventDesc(int id)
        {
            // Applies the same clamping as GetMoorNormalBonusEventIcon but reads desc.
            string descript = string.Empty;
            int maxID = GameConfig_moor_normal_event.instance.Count;
            if (id > maxID) id = maxID;
            IRow row = GameConfig_moor_normal_event.instance.FindByKey("id", id);
            if (row != null)
            {
                descript = row.Query<string>("desc");
            }
            return descript;
        }

        // 获取玩家开放地图所有宠物ID
        public static List<int> GetAllMoorPets()
        {
            // Rows with pet 0 are skipped. A pet is listed when its chapter order is among the
            // active moor indices. GetActiveMoorInstanceList runs again for each such row and
            // refreshes OpenMoorList and NewMoorList as a side effect.
            List<int> allMoorPetIDs = new List<int>();
            int MoorOppositePetID = 0;
            foreach (IRow row in GameConfig_moor.instance.Values)
            {
                MoorOppositePetID = row.Query<int>("pet");
                if (MoorOppositePetID != 0)
                {
                    int petOrder = row.Query<int>("order");
                    if (GetActiveMoorInstanceList().Contains(petOrder))
                    {
                        allMoorPetIDs.Add(MoorOppositePetID);
                    }
                }
            }
            return allMoorPetIDs;
        }

        /// <summary>
        /// 人物打开的最后一个副本所在列表的索引
        /// </summary>
        public static int GetLastInstanceIndex()
        {
            // Returns the position of the dependence of the first FORBID instance in sorted order.
            // Returns -1 when nothing is forbidden or when the dependence is not a mainline name.
            // CheckPoints is rebuilt twice per iteration.
            foreach (string name in instanceList)
            {
                string dependence = InstanceM.GetDependence(name);
                if (CheckPoints.ContainsKey(name) && CheckPoints[name] == InstanceM.CP_STATUS_FORBID)
                {
                    return instanceList.IndexOf(dependence);
                }
            }
            return -1;
        }

        public static string GetChapterCnName(string instanceName)
        {
            if (instanceList != null && instanceList.IndexOf(instanceName) >= 0)
            {
                // Assumes seven instances per chapter, as Init does when filling
                // instanceInChapterList. Position 15 falls in chapter 15 / 7 = 2, the third
                // Chinese chapter name.
                int index = instanceList.IndexOf(instanceName) / 7;
                if (chapterCnList != null && chapterCnList.Count > index)
                {
                    return chapterCnList[index];
                }
            }
            return string.Empty;
        }

        public static string GetFirstChapterCnName()
        {
            if (chapterCnList != null && chapterCnList.Count > 0)
            {
                return chapterCnList[0];
            }
            return string.Empty;
        }

        public static string GetFirstInstanceName()
        {
            if (instanceList != null && instanceList.Count > 0)
            {
                return instanceList[0];
            }
            return string.Empty;
        }

        /// <summary>
        /// The first row with this Chinese name wins; returns an empty string when none matches.
        /// </summary>
        public static string GetEnNameByCn(string cn)
        {
            foreach (IRow row in GameConfig_instance_name.instance.Values)
            {
                if (row.Query<string>("cn") == cn)
                {
                    return row.Query<string>("en");
                }
            }
            return string.Empty;
        }

        /// <summary>
        /// Looks the row up by its en column and returns that row's icon column.
        /// </summary>
        public static string GetEnNameByEn(string en)
        {
            foreach (IRow row in GameConfig_instance_name.instance.Values)
            {
                if (row.Query<string>("en") == en)
                {
                    return row.Query<string>("icon");
                }
            }
            return string.Empty;
        }

        public static string GetCnNameByEn(string en)
        {
            // The first row with this English name wins; returns an empty string when none
            // matches.
            foreach (IRow row in GameConfig_instance_name.instance.Values)
            {
                if (row.Query<string>("en") == en)
                {
                    return row.Query<string>("cn");
                }
            }
            return string.Empty;
        }
        #region *** 巅峰活动 ***

        /// 是否巅峰活动可以刷爬塔
        public static bool isFestivalActivity()
        {
            // Needs a qualifying player and a positive span from GameUtil.GetTimeSpan for
            // festivalActivityEndTime minus jigsawRemainTime.
            if (!isFitFestivalActivity())
            {
                return false;
            }
            if (GameUtil.GetTimeSpan(ActivityM.festivalActivityEndTime - ActivityM.jigsawRemainTime).Ticks <= 0)
            {
                return false;
            }
            return true;
        }

        // 是否巅峰活动可以拼拼图
        public static bool isJigsawTime()
        {
            if (!isFitFestivalActivity())
            {
                return false;
            }
            // Same as isFestivalActivity but tests the span to festivalActivityEndTime itself.
            if (GameUtil.GetTimeSpan(ActivityM.festivalActivityEndTime).Ticks <= 0)
            {
                return false;
            }
            return true;
        }

        // 是否满足巅峰活动的条件
        public static bool isFitFestivalActivity()
        {
            // Checked in order: SpringDay and Anniversary require level 30, ValentineDay or
            // IsValentine accept any level, and every other case requires level 40.
            if (ActivityM.curFestivalType == ActivityM.FestivalType.SpringDay)
            {
                return ME.user.Query<int>("level") >= 30;
            }
            if (ActivityM.curFestivalType == ActivityM.FestivalType.Anniversary)
            {
                return ME.user.Query<int>("level") >= 30;
            }
            if (ActivityM.curFestivalType == ActivityM.FestivalType.ValentineDay)
            {
                return true;
            }
            if (ActivityM.IsValentine)
            {
                return true;
            }
            return ME.user.Query<int>("level") >= 40;
        }

        #endregion

        #region *** 春节活动关卡部分 ***
        public static int GetAcInstanceCp()
        {
            // GetAcInstanceCp and GetAnnualCp read the same attribute, ac_ins_cp.
            return ME.user.QueryAttrib("ac_ins_cp");
        }
        #endregion

        #region *** 周年庆活动关卡部分 ***

        public static int GetAnnualCp()
        {
            return ME.user.QueryAttrib("ac_ins_cp");
        }

        #endregion

        /// 副本讨伐的开启检测
        public static bool AcMopUpEnable(int index, string parentName, InstanceM.InstanceType type)
        {
            // Festival path: the activity must still be open and be one of the listed festival
            // types. The shared ac_ins_cp counter is lowered by 5 for the second stage, so index
            // is compared within that stage; ac_ins_cp 7 with parent Anniversary2 gives 2 and
            // enables indices 0 to 2. With no stored counter, index 0 is allowed.
            if (type == InstanceM.InstanceType.FestivalActivity)
            {
                if (isFestivalActivity())
                {
                    if (ActivityM.curFestivalType == ActivityM.FestivalType.Anniversary ||
                        ActivityM.curFestivalType == ActivityM.FestivalType.LabourDay ||
                        ActivityM.curFestivalType == ActivityM.FestivalType.NationalDay ||
                        ActivityM.curFestivalType == ActivityM.FestivalType.ChristmasDay ||
                        ActivityM.curFestivalType == ActivityM.FestivalType.SpringDay
                        )
                    {
                        int actCp = ME.user.Query<int>("ac_ins_cp");
                        if (parentName == "Anniversary2")
                        {
                            actCp -= 5;
                        }
                        if (parentName == "SpringFestival2")
                        {
                            actCp -= 5;
                        }
                        if ((ME.user.Query<LPCValue>("ac_ins_cp") == null && index == 0) || index <= actCp)
                        {
                            return true;
                        }
                    }
                }
            }
            else if (type == InstanceM.InstanceType.WEEKEND)
            {
                // Weekend path: needs the weekend scene enabled with curASType 0. weekend_cp is
                // lowered by 5, 10 or 15 for stages 2 to 4; weekend_cp 12 in Weekendday3 gives 2.
                if (ActivitySceneM.weekendEnable
                    && (int)ActivitySceneM.curASType == 0)
                {
                    int actCp = ME.user.Query<int>("weekend_cp");
                    if (parentName == "Weekendday2")
                    {
                        actCp -= 5;
                    }
                    else if (parentName == "Weekendday3")
                    {
                        actCp -= 10;
                    }
                    else if (parentName == "Weekendday4")
                    {
                        actCp -= 15;
                    }
                    if ((ME.user.Query<LPCValue>("weekend_cp") == null && index == 0) || index <= actCp)
                    {
                        return true;
                    }
                }
            }
            return false;
        }


        /// 今天副本讨伐的次数
        public static int TodayAcMopUpTimes()
        {
            // The remaining count is the formula maximum minus today's used count. It is not
            // clamped at zero.
            int todayUsedTimes = ME.user.QueryAttrib("activity_ins_mop_up");
            int maxTimes = ScriptM.Formula<int>("CALC_ACTIVITY_INSTANCE_MOP_UP_MAX_TIMES");
            return maxTimes - todayUsedTimes;
        }

        //判断副本是否为精英副本
        public static bool IsEliteInstance(string enName)
        {
            //名字查找副本对象
            foreach (IRow row in GameConfig_instance.instance.Values)
            {
                // True when any instance row of this chapter is elite, not only when all of them
                // are.
                if (row.Query<string>("belong") == enName &&
                    row.Query<string>("category") == "elite")
                {
                    return true;
                }
            }
            return false;
        }

        //判断副本房间是否为精英副本
        public static bool IsEliteInstance(int rno)
        {
            // Goes from the room's name to the instance row with that name. A room with no name,
            // or with an unknown instance, is not elite.
            IRow row = GameConfig_room.instance.FindByKey("rno", rno);
            if (row != null)
            {
                string name = row.Query<string>("name");
                if (!string.IsNullOrEmpty(name))
                {
                    row = GameConfig_instance.instance.FindByKey("name", name);
                    if (row != null && row.Query<string>("category") == "elite")
                    {
                        return true;
                    }
                }
            }
            return false;
        }

        public static int GetReuseID(int rno)
        {
            // Finds the first rno2instance row for the room's instance that has an instance_en,
            // then another row on the same worldmap with a different exit_rno and no instance_en,
            // and returns the difference of their exit rooms; 52001 and 12001 give 40000. Returns
            // 0 when either row is missing.
            IRow row = GameConfig_room.instance.FindByKey("rno", rno);
            if (row != null)
            {
                string name = row.Query<string>("name");
                int oriRno = -1;
                string oriMap = string.Empty;
                foreach (IRow tmp in GameConfig_rno2instance.instance.Values)
                {
                    if (tmp.Query<string>("instance") == name
                        && !string.IsNullOrEmpty(tmp.Query<string>("instance_en")))
                    {
                        oriRno = tmp.Query<int>("exit_rno");
                        oriMap = tmp.Query<string>("worldmap");
                        break;
                    }
                }
                if (oriRno > 0)
                {
                    foreach (IRow tmp in GameConfig_rno2instance.instance.Values)
                    {
                        if (tmp.Query<string>("worldmap") == oriMap
                            && tmp.Query<int>("exit_rno") != oriRno
                            && string.IsNullOrEmpty(tmp.Query<string>("instance_en")))
                        {
                            return oriRno - tmp.Query<int>("exit_rno");
                        }
                    }
                }
            }
            return 0;
        }

        //人物是否在精英副本中
        public static bool IsInEliteInstance()
        {
            int rno = AroundM.dbase.Query<int>("current_room/rno");
            return IsEliteInstance(rno);
        }

        // 精英副本是否已经开启
        public static bool EnableEliteInstance(string instance, int index)
        {
            // The first map of an elite chapter is always open; map n opens once map n - 1 is
            // finished.
            if (index > 0)
            {
                return IsFinishEliteInstance(instance, index - 1);
            }
            return true;
        }

        //一个副本地图是否已经通关
        public static bool IsFinishEliteInstance(string instance, int index)
        {
            // instance may be an instance name, which is resolved to its chapter, or a chapter
            // name used directly. Either is then translated to Chinese when instance_name knows
            // it.
            string chapter = instance;
            IRow row = GameConfig_instance.instance.FindByKey("name", instance);
            if (row != null)
            {
                chapter = row.Query<string>("belong");
            }
            if (!string.IsNullOrEmpty(chapter))
            {
                row = GameConfig_instance_name.instance.FindByKey("en", chapter);
                if (row != null)
                {
                    chapter = row.Query<string>("cn");
                }
            }
            // elite_chapter maps Chinese chapter names to a count, and a map index is finished
            // when the count exceeds it; a count of 3 finishes indices 0, 1 and 2.
            LPCValue data = ME.user.Query<LPCValue>("elite_chapter");
            if (data != null && data.IsMapping)
            {
                //每次处理一个副本
                foreach (object chapterName in data.AsMapping.Keys)
                {
                    if (chapterName.ToString() == chapter && data.AsMapping[chapterName.ToString()].AsInt > (index))
                    {
                        return true;
                    }
                }
            }
            return false;
        }

        public static bool IsEliteOpened()
        {
            // Elite content counts as opened once elite_chapter exists as a mapping, even an empty
            // one.
            LPCValue data = ME.user.Query<LPCValue>("elite_chapter");
            return data != null && data.IsMapping;
        }

        /// <summary>
        /// Chapter keys checked by EliteOpenedPage; any key from the third group takes precedence
        /// over the second group.
        /// </summary>
        private static string[] elitePage2Names = new string[]
            {L.InstancePanel_Item_58,L.InstancePanel_Item_59,L.InstancePanel_Item_60,L.InstancePanel_Item_61,L.InstancePanel_Item_62};
        private static string[] elitePage3Names = new string[]
            {L.InstancePanel_Item_64,L.InstancePanel_Item_67,L.InstancePanel_Item_69};

        //获取精英副本打开到了第几张图
        public static int EliteOpenedPage()
        {
            // Returns 3 or 2 depending on which of those keys are present, and 0 otherwise,
            // including when only other chapters are present. It never returns 1.
            LPCValue data = ME.user.Query<LPCValue>("elite_chapter");
            if( data != null && data.IsMapping)
            {
                foreach(string str in elitePage3Names)
                {
                    if (data.AsMapping.ContainsKey(str))
                    {
                        return 3;
                    }
                }
                foreach(string str in elitePage2Names)
                {
                    if (data.AsMapping.ContainsKey(str))
                    {
                        return 2;
                    }
                }

            }
            return 0;
        }

        /// 在副本中播放背景音乐
        public static void PlayInstanceSound()
        {
            // The sound key is i followed by the hundreds block, so rno 12345 gives i12300; both
            // flags passed to Play are true.
            int rno = AroundM.dbase.Query<int>("current_room/rno");
            string file = SoundPlay.GetSoundFile("i" + GetBaseNo(rno));
            SoundPlay.Play(file,true,true);
        }

        //获取副本通关进度
        public static int GetTreasureStep(string instanceCn)
        {
            // Translates the Chinese instance name to English and returns the step of the first
            // treasure row that depends on it, or 0 when none does.
            string instanceEn = GetEnNameByCn(instanceCn);
            foreach (IRow data in GameConfig_treasure_instance.instance.Values)
            {
                if (data.Query<string>("depend") == instanceEn)
                    return data.Query<int>("step");
            }

            return 0;
        }

        //判断玩家是否在副本地图中
        public static bool isInTheInstance(InstanceMapRound data)
        {
            // The player counts as inside when the current map's name matches the round's English
            // name ignoring case, or when an INSTANCE_TELEPORT condition names the round's Chinese
            // name.
            string name = string.Empty;
            LPCValue con = StatusM.QueryCondition(ME.user, "INSTANCE_TELEPORT");
            if (con != null)
            {
                name = con.AsMapping["name"].AsString;
            }
            if (InstanceM.GetNameEn(AroundM.dbase.Query<int>("current_room/rno")).ToLower() == data.En.ToLower()
                || (!string.IsNullOrEmpty(name) && name.Equals(data.Cn())))
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// 通过副本中文名称获取sort
        /// </summary>
        public static int GetSortByCn(string instanceCn)
        {
            // Returns the sort column used by Init's ordering, or 0 for an unknown name.
            IRow row = GameConfig_instance.instance.FindByKey("name", instanceCn);
            if (row != null)
            {
                return row.Query<int>("sort");
            }
            return 0;
        }
        /// <summary>
        /// 通过副本中文名称获取原名称
        /// </summary>
        public static string GetOriginalName(string instanceCn)
        {
            // Returns the original_name column, or an empty string for an unknown name.
            IRow row = GameConfig_instance.instance.FindByKey("name", instanceCn);
            if (row != null)
            {
                return row.Query<string>("original_name");
            }
            return string.Empty;
        }
        /// <summary>
        /// Overload taking a room number: returns the instance column of the first rno2instance row
        /// in the same hundreds block, or an empty string when none matches.
        /// </summary>
        public static string GetNameCN(int rno)
        {
            foreach (IRow row in GameConfig_rno2instance.instance.Values)
            {
                if (row.Query<int>("exit_rno") / 100 * 100 == GetBaseNo(rno))
                {
                    return row.Query<string>("instance");
                }
            }
            return string.Empty;
        }

        public static InstanceMapRound mopData;
    }
}
