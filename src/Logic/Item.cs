namespace Logic
{
    /// <summary>
    /// 道具
    /// </summary>
    public class Item : Property
    {
        public Item(Dbase dbase)
            : base(dbase)
        {
        }
    }
}
