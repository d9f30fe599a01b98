/*
 * Answers where items can go on a container page. Occupied slots and page size come from the
 * container's Baggage, and the stack limit comes from the item's base data.
 */
using System.Collections.Generic;
using Logic.LPC;

namespace Logic
{
    /// <summary>
    /// 容器的空位
    /// </summary>
    public static class ContainerM
    {
        public static string GetFreePos(Container who, int page)
        {
            return who.baggage.GetFreePos(page);
        }

        // 道具都放在背包（第1页）
        public static int GetPageByItem(Item item)
        {
            return 1;
        }

        // 一页里还能放下这种东西的位置：位置 → 还能放的数量（已有的一堆带上它的 rid）
        public static Dbase FindUsablePos(Container who, int classId, int page)
        {
            // If max_amount is missing, not an integer, or not positive, items do not stack and
            // the limit is 1.
            LPCValue maxValue = PropertyM.BasicQuery(classId, "max_amount");
            int max = maxValue != null && maxValue.IsInt && maxValue.AsInt > 0 ? maxValue.AsInt : 1;
            Dbase ret = new Dbase();
            // Partial stacks of the same class come first, each with its remaining room and its
            // rid. For example, a limit of 99 and a stack of 40 give amount 59.
            foreach (KeyValuePair<string, Property> kv in who.baggage.GetPageCarry(page))
                if (kv.Value.GetClassID() == classId && kv.Value.GetAmount() < max)
                {
                    LPCValue v = LPCValueFactory.CreateMapping();
                    v.AsMapping["amount"] = LPCValueFactory.Create(max - kv.Value.GetAmount());
                    v.AsMapping["rid"] = LPCValueFactory.Create(kv.Value.GetRid());
                    ret.QueryEntireDbase()[kv.Key] = v;
                }
            // Then every empty slot on the page is added with the full limit. All result keys are
            // positions.
            for (int i = 0, size = who.baggage.GetPageSize(page); i < size; i++)
            {
                string pos = GameUtil.MakePos(page, i);
                if (who.baggage.GetCarryByPos(pos) == null)
                {
                    LPCValue v = LPCValueFactory.CreateMapping();
                    v.AsMapping["amount"] = LPCValueFactory.Create(max);
                    ret.QueryEntireDbase()[pos] = v;
                }
            }
            return ret;
        }

        public static int GetFreePosCount(Container who, int page)
        {
            // The occupied count includes every item whose key has this page prefix, not just keys
            // below the size.
            return who.baggage.GetPageSize(page) - who.baggage.GetPageCarry(page).Count;
        }
    }
}
