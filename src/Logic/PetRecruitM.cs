/*
 * Reads the pet recruit config table to list, filter and describe recruitable pets by color, and
 * tracks pets the player has not yet clicked. Most lookups find a row by id in GameConfig_ios_pet
 * and return one field, falling back to 0, an empty string or null when the row is missing. Name
 * and icon go through PropertyM by class id. Animation names come from the monster table via the
 * pet's class_id. newPet and newPetNum are shared static state changed by SetNewPet and
 * ClearNewPet.
 */
using System;
using System.Collections.Generic;
using Logic.LPC;
namespace Logic
{
    /// <summary>
    /// 招募生灵管理类
    /// </summary>
    public class PetRecruitM
    {
        // 生灵的颜色：白（绿钻）、蓝、金
        public enum PetType { pet = ColorLPC.NC_WHITE, navy = ColorLPC.NC_BLUE, king = ColorLPC.NC_GOLD }

        static SQLiteRow[] monsters; //怪物

        /// <summary>
        /// 未点击的生灵ID(Id)
        /// 
        /// </summary>
        public static List<int> newPet = new List<int>();

        /// <summary>
        /// 已经招募生灵ID
        /// </summary>
        public static List<int> canRecruitedPet = new List<int>();


        /// <summary>
        /// 新生灵数目
        /// 
        /// </summary>
        public static int newPetNum = 0;

        /// <summary>
        /// Appends without checking for duplicates, so the same id added twice is counted twice.
        /// </summary>
        public static void SetNewPet(int id)
        {
            newPet.Add(id);
            newPetNum++;
        }

        public static void ClearNewPet()
        {
            newPet.Clear();
        }

        /// <summary>
        /// 所有有招募经过的生灵ID
        /// 
        /// </summary>
        public static IRow[] list
        {
            // Builds a fresh array from every row of the table on each access; the filter loops
            // read it anew for every index.
            get
            {
                List<IRow> os = new List<IRow>(GameConfig_ios_pet.instance.Values);
                return os.ToArray();
            }
        }

        /// <summary>
        /// 过虑生灵类型
        /// </summary>
        /// <param name="type">生灵类型</param>
        public static List<IRow> FilterMonster(int type)
        {
            List<IRow> s = new List<IRow>();
            for (int i = 0; i < list.Length; i++)
            {
                // Rows with list_id 0 are left out whatever their color.
                if (list[i].Query<int>("color") == type && list[i].Query<int>("list_id") != 0)
                    s.Add(list[i]);
            }
            // Sorted by ascending list_id, so list_ids 7, 2, 5 come out as 2, 5, 7; equal ids keep
            // no guaranteed order.
            s.Sort(Compare);
            return s;
        }

        /// <summary>
        /// Comparison for List.Sort: negative, positive or zero by list_id, read with
        /// Query&lt;int&gt; from both rows.
        /// </summary>
        private static int Compare(IRow a, IRow b)
        {
            string str = "list_id";
            if (a.Query<int>(str) < b.Query<int>(str))
                return -1;
            if (a.Query<int>(str) > b.Query<int>(str))
                return 1;
            return 0;
        }


        /// <summary>
        /// 过虑生灵类型
        /// </summary>
        /// <param name="type">生灵类型</param>
        public static List<IRow> FilterPet(int type)
        {

            List<IRow> s = new List<IRow>();
            for (int i = 0; i < list.Length; i++)
            {
                // Unlike FilterMonster, this keeps rows with a nonzero is_upgrade_pet and returns
                // them in table order without sorting.
                if (list[i].Query<int>("color") == type && list[i].Query<int>("is_upgrade_pet") != 0)
                    s.Add(list[i]);
            }
            return s;
        }

        /// <summary>
        /// 取得生灵的classid
        /// </summary>
        /// <param name="id">生灵id</param>
        public static int GetClassID(int id)
        {
            return GameConfig_ios_pet.instance.FindByKey("id", id).Query<int>("class_id");
        }

        /// <summary>
        /// 得到生物名称
        /// </summary>
        /// <param name="classid">生物id</param>
        public static string GetPetRecruitName(int classid)
        {
            // Name and icon come from PropertyM.BasicQuery by class id, not from the recruit
            // table.
            return PropertyM.BasicQuery(classid, "name").AsString;
        }

        /// <summary>
        /// 得到生灵星级
        /// </summary>
        /// <param name="id">生物id</param>
        public static int GetPetRecruitStarLv(int id)
        {
            return LineageM.GetLineageRarity(id);
        }


        /// <summary>
        /// 得到生灵类型
        /// </summary>
        /// <param name="id">生物id</param>
        public static int GetPetRecruitType(int id)
        {
            IRow row = GameConfig_ios_pet.instance.FindByKey("id", id);
            // 0 doubles as the missing-row result, so it cannot be told apart from a row whose
            // color is 0.
            if (row == null)
                return 0;
            return row.Query<int>("color");
        }

        /// <summary>
        /// 得到生灵激活条件
        /// </summary>
        /// <param name="id">生物id</param>
        public static LPCValue GetPetActiveCost(int id)
        {
            IRow row = GameConfig_ios_pet.instance.FindByKey("id", id);
            if (row == null)
                return null;
            // The cost is stored as an LPC string and rebuilt on each call.
            return LPCRestoreString.RestoreFromString(row.Query<string>("moor_activate_cost"));
        }

        /// <summary>
        /// 得到图标
        /// </summary>
        /// <param name="classid">生物id</param>
        public static int GetPetRecruitIcon(int classid)
        {
            return PropertyM.BasicQuery(classid, "icon").AsInt;
        }

        /// <summary>
        /// 得到生物已招募资料
        /// </summary>
        /// <param name="id">生物id</param>
        public static string GetPetRecruitedInfo(int id)
        {
            // cond_desc is returned as stored; a missing row gives an empty string, as GetPetInfo
            // does for short_desc.
            IRow row = GameConfig_ios_pet.instance.FindByKey("id", id);
            if (row == null)
                return string.Empty;
            return row.Query<string>("cond_desc");

        }

        /// <summary>
        /// 得到生物介绍
        /// </summary>
        /// <param name="id">生物id</param>
        public static string GetPetInfo(int id)
        {
            IRow row = GameConfig_ios_pet.instance.FindByKey("id", id);
            if (row == null)
                return string.Empty;
            return row.Query<string>("short_desc");

        }

        /// <summary>
        /// 得到生物生物属性 智慧
        /// </summary>
        /// <param name="id">生物id</param>
        public static int GetPetRecruitInt(int id)
        {
            IRow row = GameConfig_ios_pet.instance.FindByKey("id", id);
            // The four stat getters share one pattern: look up by id and return 0 when the row is
            // absent.
            if (row == null)
                return 0;
            return row.Query<int>("int");
        }

        /// <summary>
        /// 得到生物生物属性 力量
        /// </summary>
        /// <param name="id">生物id</param>
        public static int GetPetRecruitStr(int id)
        {
            IRow row = GameConfig_ios_pet.instance.FindByKey("id", id);
            if (row == null)
                return 0;
            return row.Query<int>("str");
        }

        /// <summary>
        /// 得到生物生物属性  体质
        /// </summary>
        /// <param name="id">生物id</param>
        public static int GetPetRecruitVit(int id)
        {
            IRow row = GameConfig_ios_pet.instance.FindByKey("id", id);
            if (row == null)
                return 0;
            return row.Query<int>("vit");
        }

        /// <summary>
        /// 得到生物生物属性  灵巧
        /// </summary>
        /// <param name="id">生物id</param>
        public static int GetPetRecruitDex(int id)
        {
            IRow row = GameConfig_ios_pet.instance.FindByKey("id", id);
            if (row == null)
                return 0;
            return row.Query<int>("dex");
        }

        /// <summary>
        /// 该生灵做出的动作列表
        /// </summary>
        /// <param name="id">生物id</param>
        public static List<string> GetPetAnimNameList(int id)
        {
            IRow row = GameConfig_ios_pet.instance.FindByKey("id", id);
            if (row == null)
                return new List<string>();
            // The recruit id is mapped to its class_id, which the monster table lookup below uses.
            int classId = row.Query<int>("class_id");
            return GetPetAnimNameListByClassId(classId);
        }


        /// <summary>
        /// 该生灵做出的动作列表
        /// </summary>
        /// <param name="classId">生物class_id</param>
        public static List<string> GetPetAnimNameListByClassId(int classId)
        {
            IRow row = GameConfig_monster.FindByClassId(classId);
            List<string> strList = new List<string>();
            if (row == null)
                return strList;
            // appear_action holds an LPC array string; a null restore or a null AsArray leaves the
            // list empty.
            var value = LPCRestoreString.RestoreFromString(row.Query<string>("appear_action"));
            LPCArray array = null;
            if (value != null)
                array = value.AsArray;
            if (array != null)
            {
                for (int i = 0; i < array.Count; i++)
                {
                    // Each element is read with AsString and added in array order.
                    strList.Add(array[i].AsString);
                }
            }
            return strList;
        }
    }
}
