/*
 * Holds a container's items in a map sorted by position keys of the form "page-row-col". Every add
 * or remove raises eventCarryChange with the affected position. A page's capacity comes from the
 * owner's container_size/<page> entry. Free-slot searches walk slot indices 0..size-1 through
 * GameUtil.MakePos. Carrying an item stamps it with the owner's rid as domain_address, which
 * DomainAddress later uses to build its address.
 */
using System.Collections.Generic;

namespace Logic
{
    /// <summary>
    /// 容器里的物品，按位置"页-行-列"存放；页的大小在主人数据库 container_size/页 下
    /// </summary>
    public class Baggage
    {
        public delegate void CarryChangeHook(string[] pos);

        public event CarryChangeHook eventCarryChange;

        Container owner;
        SortedDictionary<string, Property> carry = new SortedDictionary<string, Property>();

        public Baggage(Container owner)
        {
            this.owner = owner;
        }

        /// <summary>
        /// The page is the text before the first '-', so "3-0-7" gives 3. A key with no '-' is
        /// parsed whole, and non-numeric text gives 0.
        /// </summary>
        static int PageOf(string pos)
        {
            int i = pos.IndexOf('-');
            return GameUtil.atoi(i < 0 ? pos : pos.Substring(0, i));
        }

        // 按物品自己的位置放进来
        public void Carry(Property ob)
        {
            // The slot comes from the item's own move position, which must be set before this
            // call. The item replaces anything already stored at that slot.
            string pos = ob.move.GetPos();
            carry[pos] = ob;
            ob.Set("domain_address", owner.GetRid());
            Changed(pos);
        }

        /// <summary>
        /// Finds the item by reference with a linear scan. Returning right after Remove stops
        /// enumeration of the now-changed dictionary. An item that is not carried is ignored.
        /// </summary>
        public void Remove(Property ob)
        {
            foreach (KeyValuePair<string, Property> kv in carry)
                if (kv.Value == ob)
                {
                    carry.Remove(kv.Key);
                    Changed(kv.Key);
                    return;
                }
        }

        void Changed(string pos)
        {
            // Each change raises the event with a one-element array.
            if (eventCarryChange != null)
                eventCarryChange(new string[] { pos });
        }

        /// <summary>
        /// Returns the live dictionary, not a copy. Changes made through it raise no event.
        /// </summary>
        public SortedDictionary<string, Property> GetCarry()
        {
            return carry;
        }

        public Property GetCarryByPos(string pos)
        {
            Property ob;
            return pos != null && carry.TryGetValue(pos, out ob) ? ob : null;
        }

        public Dictionary<string, Property> GetPageCarry(int page)
        {
            Dictionary<string, Property> ret = new Dictionary<string, Property>();
            foreach (KeyValuePair<string, Property> kv in carry)
                if (PageOf(kv.Key) == page)
                    ret[kv.Key] = kv.Value;
            return ret;
        }

        public int GetPageSize(int page)
        {
            return owner.Query<int>("container_size/" + page);
        }

        // 一页里的第一个空位，没有空位时为空串
        public string GetFreePos(int page)
        {
            // Slots are checked in index order, so the lowest free index wins. A page with no
            // configured size reads as size 0 and also gives the empty string.
            for (int i = 0, size = GetPageSize(page); i < size; i++)
            {
                string pos = GameUtil.MakePos(page, i);
                if (!carry.ContainsKey(pos))
                    return pos;
            }
            return string.Empty;
        }

        /// <summary>
        /// Returns an empty string when no item on that page has the rid.
        /// </summary>
        public string GetCurPos(int page, string rid)
        {
            foreach (KeyValuePair<string, Property> kv in GetPageCarry(page))
                if (kv.Value.GetRid() == rid)
                    return kv.Key;
            return string.Empty;
        }

        /// <summary>
        /// Counts only Item objects, summing their stack amounts across all pages.
        /// </summary>
        public int GetItemNumber(int classId)
        {
            int n = 0;
            foreach (Property ob in carry.Values)
                if (ob is Item && ob.GetClassID() == classId)
                    n += ob.GetAmount();
            return n;
        }

        public bool isHasPet(int classId)
        {
            foreach (Property ob in carry.Values)
                if (ob is Monster && ob.GetClassID() == classId)
                    return true;
            return false;
        }
    }
}
