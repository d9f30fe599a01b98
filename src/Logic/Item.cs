/*
 * Item object whose equipment checks delegate to PropertyM for the item type and to
 * ContainerConfig for whether its current position is an equip slot.
 */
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

        public bool IsEquipment()
        {
            return PropertyM.IsEquipment(this);
        }

        // 穿在身上
        public bool IsEquipped()
        {
            return ContainerConfig.IS_EQUIP_POS(move.GetPos());
        }
    }
}
