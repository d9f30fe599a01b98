namespace Logic
{
    /// <summary>
    /// 怪物（宠物）
    /// </summary>
    public class Monster : Char
    {
        public Monster(Dbase dbase)
            : base(dbase)
        {
        }
    }
}
