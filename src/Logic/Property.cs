/*
 * Wraps a Dbase as one game object, with its rid and helper parts (move, status, skill table,
 * domain) built around it. Reads fall back to the class's base data through PropertyM.BasicQuery
 * when the object's own dbase lacks a field, except for a User. Writes go to the object's own
 * dbase and so fire that dbase's triggers.
 */
using Logic.LPC;

namespace Logic
{
    /// <summary>
    /// 游戏对象（角色、道具、怪物）：一个数据库加上rid
    /// </summary>
    public class Property
    {
        public Dbase dbase;
        public string rid;
        public Move move;
        public Status status;
        public SkillTable skill;
        public Domain domain;

        public Property(Dbase dbase)
        {
            this.dbase = dbase;
            rid = dbase.Query<string>("rid");
            // A later object with the same rid replaces the earlier one in the index; an object
            // with an empty rid is not indexed.
            if (!string.IsNullOrEmpty(rid)) Rid.objects[rid] = this;
            move = new Move(this);
            status = new Status(this);
            skill = new SkillTable(this);
            domain = new Domain(this);
        }

        public string GetRid() { return rid; }

        /// <summary>
        /// Reads the object's own dbase only, because Query itself calls GetClassID to find the
        /// base data.
        /// </summary>
        public int GetClassID() { return dbase.Query<int>("class_id"); }

        public string GetName() { return Query<string>("name", string.Empty); }

        /// <summary>
        /// An object with no amount counts as one.
        /// </summary>
        public int GetAmount() { return dbase.Query<int>("amount", 1); }

        // 自己的数据库里没有的字段查这一类对象的基础数据（配置表）
        public LPCValue Query(string path)
        {
            LPCValue v = dbase.Query(path);
            // Example: an item holding only rid and class_id, asked for "name", gets the name from
            // its class's config row.
            return v != null || this is User ? v : PropertyM.BasicQuery(GetClassID(), path);
        }

        // raw：只查自己的数据库
        public LPCValue Query(string path, bool raw) { return raw ? dbase.Query(path) : Query(path); }

        public T Query<T>(string path) { return Dbase.Convert<T>(Query(path), default(T)); }

        public T Query<T>(string path, T def) { return Dbase.Convert<T>(Query(path), def); }

        public T Query<T>(string path, bool raw) { return Dbase.Convert<T>(Query(path, raw), default(T)); }

        // 属性值就是数据库里同名的整数
        public int QueryAttrib(string name) { return Query<int>(name); }

        public int QueryAttrib(string name, bool raw) { return Query<int>(name, raw); }

        // 技能等级
        public int GetSkill(int skillId) { return skill.GetFixedSkill(skillId); }

        public int GetFixedSkill(int skillId) { return skill.GetFixedSkill(skillId); }

        // 神器装备编号，不是神器为0
        public int GetGodEquipId() { return dbase.Query<int>("god_equip_id"); }

        // 装备的属性
        public LPCValue GetEquipProp() { return dbase.Query("prop"); }

        public void Set(string path, LPCValue v) { dbase.Set(path, v); }

        public void Set(string path, int v) { dbase.Set(path, v); }

        public void Set(string path, string v) { dbase.Set(path, v); }

        public void Delete(string path) { dbase.Delete(path); }
    }
}
