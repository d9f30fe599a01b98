/*
 * A player object built on Char. Its privilege comes from the global ME, and QueryGem reads the
 * gem attribute.
 */
namespace Logic
{
    /// <summary>
    /// 玩家
    /// </summary>
    public class User : Char
    {
        public User(Dbase dbase)
            : base(dbase)
        {
        }

        public int GetPrivilege()
        {
            return ME.privilege;
        }

        // 钻石（不含商城赠送的）
        public int QueryGem()
        {
            return QueryAttrib("gem");
        }
    }
}
