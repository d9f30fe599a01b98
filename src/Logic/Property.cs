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

        public Property(Dbase dbase)
        {
            this.dbase = dbase;
            rid = dbase.Query<string>("rid");
            if (!string.IsNullOrEmpty(rid)) Rid.objects[rid] = this;
        }

        public string GetRid() { return rid; }

        public int GetClassID() { return dbase.Query<int>("class_id"); }

        public string GetName() { return dbase.Query<string>("name", string.Empty); }

        public int GetAmount() { return dbase.Query<int>("amount", 1); }

        public LPCValue Query(string path) { return dbase.Query(path); }

        // raw：只查自己的数据库
        public LPCValue Query(string path, bool raw) { return dbase.Query(path); }

        public T Query<T>(string path) { return dbase.Query<T>(path); }

        public T Query<T>(string path, T def) { return dbase.Query<T>(path, def); }

        // 属性值就是数据库里同名的整数
        public int QueryAttrib(string name) { return dbase.Query<int>(name); }

        public int QueryAttrib(string name, bool raw) { return QueryAttrib(name); }

        public void Set(string path, LPCValue v) { dbase.Set(path, v); }

        public void Set(string path, int v) { dbase.Set(path, v); }

        public void Set(string path, string v) { dbase.Set(path, v); }

        public void Delete(string path) { dbase.Delete(path); }
    }
}
