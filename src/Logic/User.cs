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
    }
}
