namespace Logic
{
    /// <summary>
    /// 角色
    /// </summary>
    public class Char : Property
    {
        public Char(Dbase dbase)
            : base(dbase)
        {
        }
    }
}
