/*
 * Passes post-battle rewards from the battlefield to the reward popups through the user's
 * combat_bonus data. Show compares the user's start and end fighter snapshots and reads the
 * property bonus, then writes exp, money, faith, lineage_point and a property list under
 * combat_bonus. Start, on the result screen, defers through Scheduler.Call and shows one
 * InstanceReward for each positive amount and each property entry, then deletes combat_bonus. Show
 * has to have filled the data before that deferred call runs, or nothing is shown.
 */
using UnityEngine;
using Logic;

public class CombatResultController : MonoBehaviour
{
    void Start()
    {
        // Deferred so it runs after startup and reads the data written by Show.
        Scheduler.Call(delegate()
        {
            LPC.LPCValue bonus = ME.user.dbase.Query("combat_bonus");
            // With no bonus mapping there is nothing to show, and the delete at the end is
            // skipped.
            if (bonus == null || !bonus.IsMapping || bonus.AsMapping.Count == 0)
                return;

            //金钱奖励
            int money = ME.user.Query<int>("combat_bonus/money");
            // Show stores money, faith and lineage_point even when they are zero or negative, so
            // only positive amounts become popups here.
            if (money > 0)
            {
                LPC.LPCValue reward = LPC.LPCValueFactory.CreateMapping();
                reward.AsMapping["bonus_type"] = LPC.LPCValueFactory.Create("money");
                reward.AsMapping["amount"] = LPC.LPCValueFactory.Create(money);
                InstanceReward.Show(reward);
            }

            //经验奖励
            int exp = ME.user.Query<int>("combat_bonus/exp");
            if (exp > 0)
            {
                LPC.LPCValue reward = LPC.LPCValueFactory.CreateMapping();
                reward.AsMapping["bonus_type"] = LPC.LPCValueFactory.Create("exp");
                reward.AsMapping["amount"] = LPC.LPCValueFactory.Create(exp);
                InstanceReward.Show(reward);
            }

            // 灵气奖励
            int faith = ME.user.Query<int>("combat_bonus/faith");
            if (faith > 0)
            {
                LPC.LPCValue reward = LPC.LPCValueFactory.CreateMapping();
                reward.AsMapping["bonus_type"] = LPC.LPCValueFactory.Create("faith");
                reward.AsMapping["amount"] = LPC.LPCValueFactory.Create(faith);
                InstanceReward.Show(reward);
            }

            // 领悟点奖励
            int lineagePoint = ME.user.Query<int>("combat_bonus/lineage_point");
            if (lineagePoint > 0)
            {
                LPC.LPCValue reward = LPC.LPCValueFactory.CreateMapping();
                reward.AsMapping["bonus_type"] = LPC.LPCValueFactory.Create("lineage_point");
                reward.AsMapping["amount"] = LPC.LPCValueFactory.Create(lineagePoint);
                InstanceReward.Show(reward);
            }

            // 属性战宠奖励
            LPC.LPCValue propBonus = ME.user.Query("combat_bonus/property");
            // Each stored entry becomes an item reward carrying its class_id and amount.
            if(propBonus != null && propBonus.IsArray)
            {
                foreach(LPC.LPCValue v in propBonus.AsArray.Values)
                {
                    LPC.LPCValue reward = LPC.LPCValueFactory.CreateMapping();
                    reward.AsMapping["bonus_type"] = LPC.LPCValueFactory.Create("item");
                    reward.AsMapping["amount"] = v.AsMapping["amount"];
                    reward.AsMapping["class_id"] = v.AsMapping["class_id"];
                    InstanceReward.Show(reward);
                }
            }

            // Cleared once shown so the same rewards are not shown again.
            ME.user.dbase.Delete("combat_bonus");
        });
    }

    public static void Show()
    {
        ME.user.Delete("combat_bonus"); // 首先删除，有可能这次战斗没有奖励，前一次战斗奖励会保存下来的bug

        // 经验
        LPC.LPCValue bs = BattleField.GetFighterInfo("start", ME.user);
        LPC.LPCValue be = BattleField.GetFighterInfo("end", ME.user);
        if (bs != null && be != null)
        {
            // 完整的经验获得应该是，起始经验到结束经验应该增加的点数
            int exp = GetExpBonus(bs.AsMapping, be.AsMapping);
            // Only a positive gain is stored, so a fighter that lost experience gets no exp entry.
            if (exp > 0)
                ME.user.dbase.Set("combat_bonus/exp", exp);
        }

        // 金钱
        bs = BattleField.GetFighterInfo("start", ME.user);
        be = BattleField.GetFighterInfo("end", ME.user);
        if (bs != null && be != null)
        {
            // Money, faith and lineage point are plain end-minus-start differences.
            ME.user.dbase.Set("combat_bonus/money", be.AsMapping["money"].AsInt - bs.AsMapping["money"].AsInt);
            ME.user.dbase.Set("combat_bonus/faith", be.AsMapping["faith"].AsInt - bs.AsMapping["faith"].AsInt);
            ME.user.dbase.Set("combat_bonus/lineage_point", be.AsMapping["lineage_point"].AsInt - bs.AsMapping["lineage_point"].AsInt);
        }

        // 属性战宠
        LPC.LPCValue prop = BattleField.GetPropertyBonus();
        // Each value of the property bonus mapping is copied as class_id plus amount, with amount
        // 0 when the entry has none; the mapping keys are not kept.
        if(prop != null && prop.AsMapping.Count > 0)
        {
            LPC.LPCValue arr = LPC.LPCValueFactory.CreateArray();
            ME.user.Set("combat_bonus/property", arr);
            foreach (string key in prop.AsMapping.Keys)
            {
                LPC.LPCMapping data = prop.AsMapping[key].AsMapping;
                LPC.LPCValue newItem = LPC.LPCValueFactory.CreateMapping();
                newItem.AsMapping["class_id"] = data["class_id"];
                newItem.AsMapping["amount"] = data.ContainsKey("amount") ? data["amount"] : LPC.LPCValueFactory.Create(0);
                arr.AsArray.Add(newItem);
            }
        }
    }

    /// <summary>
    /// On the same level the gain is the exp difference. Otherwise it adds GetUserExp(olv) for each
    /// level from the old one up to one below the new one. For example, level 3 exp 50 to level 4
    /// exp 10 gives GetUserExp(3) + 10 - 50.
    /// </summary>
    private static int GetExpBonus(LPC.LPCMapping odata, LPC.LPCMapping ndata)
    {
        int nlv = ndata["level"].AsInt;
        int olv = odata["level"].AsInt;
        if (olv == nlv)
            return ndata["exp"].AsInt - odata["exp"].AsInt;
        int bonus = 0;
        while (olv < nlv)
        {
            bonus += ExpM.GetUserExp(olv);
            olv++;
        }
        return bonus + ndata["exp"].AsInt - odata["exp"].AsInt;
    }
}
