/*
 * A Property that owns a Baggage bound to itself. Unloading an item through UnloadProperty also
 * makes PropM recompute the container's affect bonuses.
 */
namespace Logic
{
    /// <summary>
    /// 能携带物品的对象（玩家、宠物）
    /// </summary>
    public class Container : Property
    {
        public Baggage baggage;

        public Container(Dbase dbase)
            : base(dbase)
        {
            baggage = new Baggage(this);
        }

        // 卸下或用完一个物品，重算装备带来的属性
        public void UnloadProperty(Property ob)
        {
            baggage.Remove(ob);
            PropM.RefreshAffect(this);
        }
    }
}
