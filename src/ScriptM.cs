/*
 * Static helpers on ScriptM that build LPC arrays, mappings and strings from a level, an attribute
 * key or a list of shop ids, for callers that read entries by position or by key. Several of them
 * scale numbers through Formula<int>("CALC_LEVEL_MAX_HP", ...). The special-shop helpers read
 * purchase counts from MysticalShopM on each call, so the price and remaining amount follow the
 * count at call time. CALA_SPECIAL_SHOP_ITEMS filters and prices items through
 * CALA_SPECIAL_ITEM_LIMIT and CALA_SPECIAL_ITEM_PTICE. The totem helpers build their results
 * through CALC_TOTEM_BONUS_INFO. No fields are shared, so the methods can be called in any order.
 */
using UnityEngine;
using System.Collections.Generic;
using Logic;
using Logic.LPC;

#pragma warning disable 162

public partial class ScriptM
{
    /// <summary>
    /// Returns ten entries in a fixed order. Five four-element entries (starting with 2886 or 4034,
    /// then an amount, 23006, and a trailing 1, 11, 21, 31 or 41) alternate with five three-element
    /// entries ending in 10, 20, 30, 40 or 50, so the trailing values rise through the list. Only
    /// the HP-based amounts depend on level.
    /// </summary>
    static object BERIAL_EQUIP_C_PROP(int level)
    {
        LPCValue me = LPCValueFactory.CreateArray();

        // The level reaches the result only through this value; each HP-based amount is a fraction
        // of it, truncated by the int cast.
        int maxHp = Formula<int>("CALC_LEVEL_MAX_HP", level);

        LPCValue valueTemp = LPCValueFactory.CreateArray();
        valueTemp.AsArray.Add(LPCValueFactory.Create(2886));
        // One percent, truncated toward zero: a max HP of 12345 gives 123 here and 61 for each
        // 0.005 share below (61.725 cut to 61).
        valueTemp.AsArray.Add(LPCValueFactory.Create((int)(maxHp * 0.01)));
        valueTemp.AsArray.Add(LPCValueFactory.Create(23006));
        valueTemp.AsArray.Add(LPCValueFactory.Create(1));

        me.AsArray.Add(valueTemp);

        valueTemp = LPCValueFactory.CreateArray();
        valueTemp.AsArray.Add(LPCValueFactory.Create(7));
        valueTemp.AsArray.Add(LPCValueFactory.Create(1));
        valueTemp.AsArray.Add(LPCValueFactory.Create(10));

        me.AsArray.Add(valueTemp);

        // This entry carries a fixed 5 rather than an HP share, so it does not change with level.
        valueTemp = LPCValueFactory.CreateArray();
        valueTemp.AsArray.Add(LPCValueFactory.Create(4034));
        valueTemp.AsArray.Add(LPCValueFactory.Create(5));
        valueTemp.AsArray.Add(LPCValueFactory.Create(23006));
        valueTemp.AsArray.Add(LPCValueFactory.Create(11));

        me.AsArray.Add(valueTemp);

        valueTemp = LPCValueFactory.CreateArray();
        valueTemp.AsArray.Add(LPCValueFactory.Create(7));
        valueTemp.AsArray.Add(LPCValueFactory.Create(1));
        valueTemp.AsArray.Add(LPCValueFactory.Create(20));



        me.AsArray.Add(valueTemp);

        valueTemp = LPCValueFactory.CreateArray();
        valueTemp.AsArray.Add(LPCValueFactory.Create(2886));
        valueTemp.AsArray.Add(LPCValueFactory.Create((int)(maxHp * 0.005)));
        valueTemp.AsArray.Add(LPCValueFactory.Create(23006));
        valueTemp.AsArray.Add(LPCValueFactory.Create(21));

        me.AsArray.Add(valueTemp);

        // The only three-element entry that starts with 118 rather than 7.
        valueTemp = LPCValueFactory.CreateArray();
        valueTemp.AsArray.Add(LPCValueFactory.Create(118));
        valueTemp.AsArray.Add(LPCValueFactory.Create(1));
        valueTemp.AsArray.Add(LPCValueFactory.Create(30));

        me.AsArray.Add(valueTemp);

        valueTemp = LPCValueFactory.CreateArray();
        valueTemp.AsArray.Add(LPCValueFactory.Create(2886));
        valueTemp.AsArray.Add(LPCValueFactory.Create((int)(maxHp * 0.005)));
        valueTemp.AsArray.Add(LPCValueFactory.Create(23006));
        valueTemp.AsArray.Add(LPCValueFactory.Create(31));

        me.AsArray.Add(valueTemp);

        valueTemp = LPCValueFactory.CreateArray();
        valueTemp.AsArray.Add(LPCValueFactory.Create(7));
        valueTemp.AsArray.Add(LPCValueFactory.Create(1));
        valueTemp.AsArray.Add(LPCValueFactory.Create(40));

        me.AsArray.Add(valueTemp);

        valueTemp = LPCValueFactory.CreateArray();
        valueTemp.AsArray.Add(LPCValueFactory.Create(2886));
        valueTemp.AsArray.Add(LPCValueFactory.Create((int)(maxHp * 0.005)));
        valueTemp.AsArray.Add(LPCValueFactory.Create(23006));
        valueTemp.AsArray.Add(LPCValueFactory.Create(41));
        me.AsArray.Add(valueTemp);

        valueTemp = LPCValueFactory.CreateArray();
        valueTemp.AsArray.Add(LPCValueFactory.Create(7));
        valueTemp.AsArray.Add(LPCValueFactory.Create(1));
        valueTemp.AsArray.Add(LPCValueFactory.Create(50));
        me.AsArray.Add(valueTemp);
        // Consumers read entries by position, so inserting or reordering an entry shifts every
        // later one.
        return me;
    }

    /// <summary>
    /// Builds a reward description for one attribute key. Each of the fourteen known keys picks a
    /// localized format string and passes two colour tags as {0} and {1}. Any other key falls back
    /// to the highlight tag followed by RewardM.GetTargetName, with no second tag.
    /// </summary>
    static object CALC_SYS_COMPENSATION_REWARD_DESC(string attrib)
    {
        // Null or empty keys return "" before the switch, so GetTargetName is never called with
        // them.
        if (string.IsNullOrEmpty(attrib))
            return string.Empty;

        // Matching is exact and case-sensitive: "EXP" does not match "exp" and goes to the default
        // branch.
        switch (attrib)
        {
            case "exp":
                return string.Format(L.CALC_SYS_COMPENSATION_REWARD_DESC_1, "[ffc75a]", "[d9d9d9]");
            case "skill_learn_point":
                return string.Format(L.CALC_SYS_COMPENSATION_REWARD_DESC_2, "[ffc75a]", "[d9d9d9]");
            case "gsp":
                return string.Format(L.CALC_SYS_COMPENSATION_REWARD_DESC_3, "[ffc75a]", "[d9d9d9]");
            case "oracle_friendly":
                return string.Format(L.CALC_SYS_COMPENSATION_REWARD_DESC_4, "[ffc75a]", "[d9d9d9]");
            case "charge_vip":
                return string.Format(L.CALC_SYS_COMPENSATION_REWARD_DESC_5, "[ffc75a]", "[d9d9d9]");
            case "divine":
                return string.Format(L.CALC_SYS_COMPENSATION_REWARD_DESC_6, "[ffc75a]", "[d9d9d9]");
            case "gang_money":
                return string.Format(L.CALC_SYS_COMPENSATION_REWARD_DESC_7, "[ffc75a]", "[d9d9d9]");
            case "gang_gem":
                return string.Format(L.CALC_SYS_COMPENSATION_REWARD_DESC_8, "[ffc75a]", "[d9d9d9]");
            case "contribution":
                return string.Format(L.CALC_SYS_COMPENSATION_REWARD_DESC_9, "[ffc75a]", "[d9d9d9]");
            case "gang_medal":
                return string.Format(L.CALC_SYS_COMPENSATION_REWARD_DESC_10, "[ffc75a]", "[d9d9d9]");
            case "national_chip":
                return string.Format(L.CALC_SYS_COMPENSATION_REWARD_DESC_11, "[ffc75a]", "[d9d9d9]");
            case "christmas_chip":
                return string.Format(L.CALC_SYS_COMPENSATION_REWARD_DESC_12, "[ffc75a]", "[d9d9d9]");
            case "heraldry":
                return string.Format(L.CALC_SYS_COMPENSATION_REWARD_DESC_13, "[ffc75a]", "[d9d9d9]");
            case "cross_chip":
                return string.Format(L.CALC_SYS_COMPENSATION_REWARD_DESC_14, "[ffc75a]", "[d9d9d9]");
            default:
                // Only the first colour tag is prepended here, unlike the formatted cases, which
                // supply both.
                return "[ffc75a]" + RewardM.GetTargetName(attrib);
        }
    }

    /// <summary>
    /// Returns a mapping with "level" and "desc". Only multiples of ten from 10 to 90 have a
    /// description; any other level, such as 0 or 100, still yields a mapping whose "desc" is an
    /// empty string.
    /// </summary>
    static LPCValue CALC_TOTEM_BONUS_INFO(int level)
    {
        LPCValue me = LPCValueFactory.CreateMapping();

        string desc = string.Empty;
        switch (level)
        {
            case 10:
                desc = L.CALC_TOTEM_BONUS_INFO_1;
                break;

            case 20:
                desc = L.CALC_TOTEM_BONUS_INFO_2;
                break;

            case 30:
                desc = L.CALC_TOTEM_BONUS_INFO_3;
                break;

            case 40:
                desc = L.CALC_TOTEM_BONUS_INFO_4;
                break;

            case 50:
                desc = L.CALC_TOTEM_BONUS_INFO_5;
                break;

            case 60:
                desc = L.CALC_TOTEM_BONUS_INFO_6;
                break;

            case 70:
                desc = L.CALC_TOTEM_BONUS_INFO_7;
                break;

            case 80:
                desc = L.CALC_TOTEM_BONUS_INFO_8;
                break;

            case 90:
                desc = L.CALC_TOTEM_BONUS_INFO_9;
                break;
        }

        // level is stored as passed even when no case matched, so an unknown level shows up only
        // as an empty "desc".
        me.AsMapping.Add("level", LPCValueFactory.Create(level));
        me.AsMapping.Add("desc", LPCValueFactory.Create(desc));

        return me;
    }

    /// <summary>
    /// Picks which totem bonus to show for slot pos. The loop walks the thresholds from 90 down and
    /// acts only on the first one at or below level, returning inside it, so a level under 10 falls
    /// through to null. With no entry for pos the level-10 bonus is shown, a stored 90 gives null,
    /// and otherwise the bonus ten above the stored value is shown. Example: at level 47 the
    /// threshold is 40; a stored 20 gives info for 30 and a stored 40 gives info for 50.
    /// </summary>
    static object CALC_TOTEM_BONUS_ENABLE(int level, LPCValue totemBonus, string pos)
    {
        int[] levelArray = { 10, 20, 30, 40, 50, 60, 70, 80, 90 };

        LPCValue me = LPCValueFactory.CreateMapping();

        for (int i = levelArray.Length - 1; i >= 0; --i)
        {
            if (level >= levelArray[i])
            {
                // A null, non-mapping or missing pos entry all lead to the level-10 bonus.
                if (totemBonus != null && totemBonus.IsMapping && totemBonus.AsMapping[pos] != null)
                {
                    // Checked first so that at threshold 90 (i = 8) the levelArray[i + 1] lookup
                    // below is never reached with index 9.
                    if (totemBonus.AsMapping[pos].AsInt == 90)
                        return null;

                    // When the stored value equals the current threshold, the next threshold from
                    // the table is used, which is the same level as stored + 10.
                    if (totemBonus.AsMapping[pos].AsInt == levelArray[i])
                    {
                        me = ScriptM.CALC_TOTEM_BONUS_INFO(levelArray[i + 1]);
                        return me;
                    }
                    else
                    {
                        // The stored value need not match a threshold: 25 asks for level 35, which
                        // CALC_TOTEM_BONUS_INFO answers with an empty "desc". It is also not
                        // compared with level, so a stored 50 at level 25 still shows 60.
                        me = ScriptM.CALC_TOTEM_BONUS_INFO(totemBonus.AsMapping[pos].AsInt + 10);
                        return me;
                    }
                }
                else
                {
                    me = ScriptM.CALC_TOTEM_BONUS_INFO(10);
                    return me;
                }
            }
        }

        return null;
    }

    /// <summary>
    /// Thin wrapper that gives the same result as CALC_TOTEM_BONUS_INFO for the given level.
    /// </summary>
    static object CALC_TOTEM_NEXT_BONUS(int level)
    {
        return CALC_TOTEM_BONUS_INFO(level);
    }

    /// <summary>
    /// Builds the special-shop listing from buyableItems and keeps the list's order. A null list
    /// throws at the foreach.
    /// </summary>
    static object CALA_SPECIAL_SHOP_ITEMS(List<int> buyableItems)
    {
        LPCValue me = LPCValueFactory.CreateArray();

        LPCValue value = null;
        LPCValue buyPrice = null;

        foreach (int id in buyableItems)
        {
            // Items whose purchase count has reached the cap are left out. An id with no case in
            // CALA_SPECIAL_ITEM_LIMIT has a cap of 0, so it is left out whenever its count is zero
            // or more.
            if (CALA_SPECIAL_ITEM_LIMIT(id) <= MysticalShopM.GetSpecialShopItemTimes(id))
                continue;

            value = LPCValueFactory.CreateMapping();
            buyPrice = LPCValueFactory.CreateMapping();
            // The price is read for the current count, so it is the price of the next purchase and
            // rises as the count passes each band.
            int price = CALA_SPECIAL_ITEM_PTICE(id);

            buyPrice.AsMapping.Add("gem", LPCValueFactory.Create(price));      // 元宝
            // Id 1's cap of int.MaxValue is passed through unchanged rather than reduced, so it
            // reads as unlimited. Other ids show cap minus count: id 3 after 10 purchases shows 24
            // - 10 = 14.
            int amount = CALA_SPECIAL_ITEM_LIMIT(id) == int.MaxValue ? int.MaxValue : CALA_SPECIAL_ITEM_LIMIT(id) - MysticalShopM.GetSpecialShopItemTimes(id);

            value.AsMapping.Add("id", LPCValueFactory.Create(id));
            value.AsMapping.Add("buy_price", buyPrice);
            // Every listed item gets the same rank and type. The "itemTpye" key is written with
            // this spelling, so readers must use it as it stands.
            value.AsMapping.Add("item_rank", LPCValueFactory.Create("gold"));
            value.AsMapping.Add("amount", LPCValueFactory.Create(amount));
            value.AsMapping.Add("attrib", LPCValueFactory.Create(MysticalShopM.GetSpecialShopItemAttrib(id)));
            value.AsMapping.Add("icon", LPCValueFactory.Create(MysticalShopM.GetSpecialShopItemIcon(id)));
            value.AsMapping.Add("itemTpye", LPCValueFactory.Create("special_item"));

            me.AsArray.Add(value);
        }

        return me;
    }

    /// <summary>
    /// Returns the gem price of the next purchase of id from its purchase count. Each id has its
    /// own ladder of count bands, and an unknown id costs 0. Example: id 2 bought 9 times falls in
    /// the band below 12 and costs 38.
    /// </summary>
    static int CALA_SPECIAL_ITEM_PTICE(int id)
    {
        int times = MysticalShopM.GetSpecialShopItemTimes(id);

        switch (id)
        {
            case 1:
                {
                    // Id 1 rises every two purchases and stays at 168 from the tenth purchase on,
                    // which matters because its cap is unlimited.
                    if (times < 2)
                        return 28;
                    else if (times < 4)
                        return 38;
                    else if (times < 6)
                        return 68;
                    else if (times < 8)
                        return 98;
                    else if (times < 10)
                        return 128;
                    else
                        return 168;
                }

            case 2:
                {
                    // Bands of four. Counts from 32 up cost 158, and the item is hidden once the
                    // count reaches its cap of 36.
                    if (times < 4)
                        return 18;
                    else if (times < 8)
                        return 28;
                    else if (times < 12)
                        return 38;
                    else if (times < 16)
                        return 58;
                    else if (times < 20)
                        return 68;
                    else if (times < 24)
                        return 88;
                    else if (times < 28)
                        return 108;
                    else if (times < 32)
                        return 128;
                    else if (times < 36)
                        return 158;
                    else
                        return 158;
                }

            case 3:
                {
                    // Bands of two, reaching 198 from the twenty-second purchase; the cap is 24.
                    if (times < 2)
                        return 28;
                    else if (times < 4)
                        return 38;
                    else if (times < 6)
                        return 58;
                    else if (times < 8)
                        return 68;
                    else if (times < 10)
                        return 88;
                    else if (times < 12)
                        return 98;
                    else if (times < 14)
                        return 128;
                    else if (times < 16)
                        return 138;
                    else if (times < 18)
                        return 158;
                    else if (times < 20)
                        return 168;
                    else if (times < 22)
                        return 188;
                    else if (times < 24)
                        return 198;
                    else
                        return 198;
                }

            case 4:
                {
                    // Band widths grow from 3 to 5 and then 10 (counts 30 to 39) before 158
                    // applies from 40 up to the cap of 44.
                    if (times < 3)
                        return 18;
                    else if (times < 6)
                        return 28;
                    else if (times < 10)
                        return 38;
                    else if (times < 15)
                        return 58;
                    else if (times < 20)
                        return 68;
                    else if (times < 25)
                        return 88;
                    else if (times < 30)
                        return 98;
                    else if (times < 40)
                        return 128;
                    else if (times < 44)
                        return 158;
                    else
                        return 158;
                }
        }

        return 0;
    }

    /// <summary>
    /// Purchase cap per id. int.MaxValue marks an uncapped item, and CALA_SPECIAL_SHOP_ITEMS tests
    /// for it. Unknown ids get 0, which hides them from the listing.
    /// </summary>
    static int CALA_SPECIAL_ITEM_LIMIT(int id)
    {
        switch (id)
        {
            case 1:
                return int.MaxValue;

            case 2:
                return 36;

            case 3:
                return 24;

            case 4:
                return 44;
        }

        return 0;
    }

    /// <summary>
    /// Returns six entries in fixed slots: two HP amounts, the current deify tier, the current
    /// awaken tier, the next awaken tier with its required level, and the next deify step with its
    /// required level. A slot with nothing to show holds an empty array so that later slots keep
    /// their index.
    /// </summary>
    static object CALC_ABADON_FAITH_REQUEST(int level)
    {
        LPCValue me = LPCValueFactory.CreateArray();

        // Max HP is taken at a fixed level of 60, so the parameter does not change this base; it
        // only sets how many per-level steps are summed.
        int maxHp = Formula<int>("CALC_LEVEL_MAX_HP", 60);

        List<float> abandonHpPercentArr = new List<float>() { 0.004f, 0.005f, 0.006f, 0.007f, 0.008f };
        List<float> SoulHpPercentArr = new List<float>() { 0.008f, 0.009f, 0.01f, 0.011f, 0.012f };
        List<int> deifyLevelArr = new List<int>() { 15, 30, 45 };
        List<int> awakenLevelArr = new List<int>() { 5, 10, 15, 20, 25, 30, 35, 40, 45, 50 };

        float abandon_hp = 0;
        float hp = 0;
        int i = 0;

        // Each level adds one step at the rate of its ten-level band (i / 10). At level 12, ten
        // steps at 0.004 plus two at 0.005 give 0.05 of max HP for abandon_hp, and 10 × 0.008 + 2
        // × 0.009 gives 0.098 for hp. level must not exceed 50: from i = 50 the index is 5, past
        // the five rates, and the List indexer throws.
        for (i = 0; i < level; ++i)
        {
            int index = i / 10;
            abandon_hp += maxHp * abandonHpPercentArr[index];
            hp += maxHp * SoulHpPercentArr[index];
        }

        // Level 0 skips the loop, so one band-0 step is used instead of zero. A negative level
        // skips both and leaves 0.
        if (level == 0)
        {
            abandon_hp = maxHp * abandonHpPercentArr[0];
            hp = maxHp * SoulHpPercentArr[0];
        }


        int deifyLevel = 0;

        // Counts the thresholds reached, giving 0 to 3 deify tiers and 0 to 10 awaken tiers; level
        // 32 gives 2 and 6.
        for (i = 0; i < deifyLevelArr.Count; ++i)
        {
            if (level >= deifyLevelArr[i])
                deifyLevel++;
        }

        int awakenLevel = 0;

        for (i = 0; i < awakenLevelArr.Count; ++i)
        {
            if (level >= awakenLevelArr[i])
                awakenLevel++;
        }

        LPCValue arr = LPCValueFactory.CreateArray();
        arr.AsArray.Add(LPCValueFactory.Create(25));
        arr.AsArray.Add(LPCValueFactory.Create((int)abandon_hp));
        me.AsArray.Add(arr);

        arr = LPCValueFactory.CreateArray();
        arr.AsArray.Add(LPCValueFactory.Create(2767));
        arr.AsArray.Add(LPCValueFactory.Create((int)hp));
        me.AsArray.Add(arr);


        if (deifyLevel != 0)
        {
            arr = LPCValueFactory.CreateArray();
            arr.AsArray.Add(LPCValueFactory.Create(639));
            arr.AsArray.Add(LPCValueFactory.Create(deifyLevel));
            arr.AsArray.Add(LPCValueFactory.Create(20500));
            me.AsArray.Add(arr);
        }
        else
        {
            me.AsArray.Add(LPCValueFactory.CreateArray());
        }



        if (awakenLevel != 0)
        {
            arr = LPCValueFactory.CreateArray();
            arr.AsArray.Add(LPCValueFactory.Create(4000));
            arr.AsArray.Add(LPCValueFactory.Create(awakenLevel));
            arr.AsArray.Add(LPCValueFactory.Create(23013));
            me.AsArray.Add(arr);
        }
        else
        {
            me.AsArray.Add(LPCValueFactory.CreateArray());
        }


        // Unless the last awaken tier has been reached, the next tier and the level it needs are
        // listed; at level 32 this is tier 7 at level 35. awakenLevel doubles as the index of the
        // next threshold.
        if (awakenLevel < awakenLevelArr.Count)
        {
            arr = LPCValueFactory.CreateArray();
            arr.AsArray.Add(LPCValueFactory.Create(4000));
            arr.AsArray.Add(LPCValueFactory.Create(awakenLevel + 1));
            arr.AsArray.Add(LPCValueFactory.Create(23013));
            arr.AsArray.Add(LPCValueFactory.Create(awakenLevelArr[awakenLevel]));
            me.AsArray.Add(arr);
        }
        else
        {
            me.AsArray.Add(LPCValueFactory.CreateArray());
        }

        // The next deify entry carries 1 in its second slot, not deifyLevel + 1. At level 32 its
        // required level is deifyLevelArr[2] = 45.
        if (deifyLevel < deifyLevelArr.Count)
        {
            arr = LPCValueFactory.CreateArray();
            arr.AsArray.Add(LPCValueFactory.Create(639));
            arr.AsArray.Add(LPCValueFactory.Create(1));
            arr.AsArray.Add(LPCValueFactory.Create(20500));
            arr.AsArray.Add(LPCValueFactory.Create(deifyLevelArr[deifyLevel]));
            me.AsArray.Add(arr);
        }
        else
        {
            me.AsArray.Add(LPCValueFactory.CreateArray());
        }

        return me;
    }

    // 深渊之龙
    static object CALC_ABYSS_DRAGON_PROP(int skill_level)
    {
        // Builds the property list for a skill level from nine scaled entries (levels 1, 6, 11 …
        // 41) and milestone entries (levels 10, 15 … 45, ending in 1 to 8). value holds a pending
        // milestone between steps. Milestones at or above skill_level appear in level order, the
        // highest one below it is added just after the following scaled entry, and lower ones are
        // overwritten before being added. Example, skill_level 17: 1, 6, 11, 16, 15, 20, 21, 25,
        // 26 and so on.
        LPCValue value = null;

        LPCValue me = LPCValueFactory.CreateArray();
        LPCArray arr = me.AsArray;

        LPCValue desc = LPCValueFactory.CreateArray();
        LPCValue skillLevel = LPCValueFactory.CreateMapping();
        desc.AsArray.Add(LPCValueFactory.Create(2772));
        // Each scaled entry shows "?" until skill_level passes its start, so its second slot holds
        // either an int or a string. At skill_level 12 this gives 600 here, (12 - 5) × 20 = 140 at
        // level 6, (12 - 10) × 30 = 60 at level 11, and "?" from level 16 on.
        if (skill_level > 0)
            desc.AsArray.Add(LPCValueFactory.Create(skill_level * 50));
        else
            desc.AsArray.Add(LPCValueFactory.Create("?"));
        skillLevel.AsMapping.Add("level", LPCValueFactory.Create(1));
        skillLevel.AsMapping.Add("prop", desc);
        arr.Add(skillLevel);

        desc = LPCValueFactory.CreateArray();
        skillLevel = LPCValueFactory.CreateMapping();
        desc.AsArray.Add(LPCValueFactory.Create(520));
        if (skill_level > 5)
            desc.AsArray.Add(LPCValueFactory.Create((skill_level - 5) * 20));
        else
            desc.AsArray.Add(LPCValueFactory.Create("?"));
        skillLevel.AsMapping.Add("level", LPCValueFactory.Create(6));
        skillLevel.AsMapping.Add("prop", desc);
        arr.Add(skillLevel);

        desc = LPCValueFactory.CreateArray();
        skillLevel = LPCValueFactory.CreateMapping();
        desc.AsArray.Add(LPCValueFactory.Create(4693));
        desc.AsArray.Add(LPCValueFactory.Create(200));
        desc.AsArray.Add(LPCValueFactory.Create(22166));
        desc.AsArray.Add(LPCValueFactory.Create(1));
        desc.AsArray.Add(LPCValueFactory.Create(1));
        skillLevel.AsMapping.Add("level", LPCValueFactory.Create(10));
        skillLevel.AsMapping.Add("prop", desc);
        value = skillLevel;
        // A milestone is added at once when skill_level has not passed it (here skill_level ≤ 10);
        // otherwise it waits in value.
        if (skill_level < 11 && value != null)
        {
            arr.Add(value);
            value = null;
        }

        desc = LPCValueFactory.CreateArray();
        skillLevel = LPCValueFactory.CreateMapping();
        desc.AsArray.Add(LPCValueFactory.Create(2795));
        if (skill_level > 10)
            desc.AsArray.Add(LPCValueFactory.Create((skill_level - 10) * 30));
        else
            desc.AsArray.Add(LPCValueFactory.Create("?"));
        skillLevel.AsMapping.Add("level", LPCValueFactory.Create(11));
        skillLevel.AsMapping.Add("prop", desc);
        arr.Add(skillLevel);

        // The pending level-10 milestone is added after the level-11 entry only while skill_level
        // is below 15. From 15 up, the next assignment to value replaces it.
        if (skill_level < 15 && value != null)
        {
            arr.Add(value);
            value = null;
        }

        // The same add-now-or-defer pattern repeats for each later milestone; only the thresholds
        // and the last element (2 to 8) change.
        desc = LPCValueFactory.CreateArray();
        skillLevel = LPCValueFactory.CreateMapping();
        desc.AsArray.Add(LPCValueFactory.Create(4693));
        desc.AsArray.Add(LPCValueFactory.Create(200));
        desc.AsArray.Add(LPCValueFactory.Create(22166));
        desc.AsArray.Add(LPCValueFactory.Create(1));
        desc.AsArray.Add(LPCValueFactory.Create(2));
        skillLevel.AsMapping.Add("level", LPCValueFactory.Create(15));
        skillLevel.AsMapping.Add("prop", desc);
        value = skillLevel;
        if (skill_level < 16 && value != null)
        {
            arr.Add(value);
            value = null;
        }

        desc = LPCValueFactory.CreateArray();
        skillLevel = LPCValueFactory.CreateMapping();
        desc.AsArray.Add(LPCValueFactory.Create(13));
        if (skill_level > 15)
            desc.AsArray.Add(LPCValueFactory.Create((skill_level - 15) * 30));
        else
            desc.AsArray.Add(LPCValueFactory.Create("?"));
        skillLevel.AsMapping.Add("level", LPCValueFactory.Create(16));
        skillLevel.AsMapping.Add("prop", desc);
        arr.Add(skillLevel);

        if (skill_level < 20 && value != null)
        {
            arr.Add(value);
            value = null;
        }

        desc = LPCValueFactory.CreateArray();
        skillLevel = LPCValueFactory.CreateMapping();
        desc.AsArray.Add(LPCValueFactory.Create(4693));
        desc.AsArray.Add(LPCValueFactory.Create(200));
        desc.AsArray.Add(LPCValueFactory.Create(22166));
        desc.AsArray.Add(LPCValueFactory.Create(1));
        desc.AsArray.Add(LPCValueFactory.Create(3));
        skillLevel.AsMapping.Add("level", LPCValueFactory.Create(20));
        skillLevel.AsMapping.Add("prop", desc);
        value = skillLevel;
        if (skill_level < 21 && value != null)
        {
            arr.Add(value);
            value = null;
        }

        desc = LPCValueFactory.CreateArray();
        skillLevel = LPCValueFactory.CreateMapping();
        desc.AsArray.Add(LPCValueFactory.Create(2993));
        if (skill_level > 20)
            desc.AsArray.Add(LPCValueFactory.Create((skill_level - 20) * 30));
        else
            desc.AsArray.Add(LPCValueFactory.Create("?"));
        skillLevel.AsMapping.Add("level", LPCValueFactory.Create(21));
        skillLevel.AsMapping.Add("prop", desc);
        arr.Add(skillLevel);

        if (skill_level < 25 && value != null)
        {
            arr.Add(value);
            value = null;
        }

        desc = LPCValueFactory.CreateArray();
        skillLevel = LPCValueFactory.CreateMapping();
        desc.AsArray.Add(LPCValueFactory.Create(4693));
        desc.AsArray.Add(LPCValueFactory.Create(200));
        desc.AsArray.Add(LPCValueFactory.Create(22166));
        desc.AsArray.Add(LPCValueFactory.Create(1));
        desc.AsArray.Add(LPCValueFactory.Create(4));
        skillLevel.AsMapping.Add("level", LPCValueFactory.Create(25));
        skillLevel.AsMapping.Add("prop", desc);
        value = skillLevel;
        if (skill_level < 26 && value != null)
        {
            arr.Add(value);
            value = null;
        }

        desc = LPCValueFactory.CreateArray();
        skillLevel = LPCValueFactory.CreateMapping();
        desc.AsArray.Add(LPCValueFactory.Create(3));
        if (skill_level > 25)
            desc.AsArray.Add(LPCValueFactory.Create((skill_level - 25) * 60));
        else
            desc.AsArray.Add(LPCValueFactory.Create("?"));
        skillLevel.AsMapping.Add("level", LPCValueFactory.Create(26));
        skillLevel.AsMapping.Add("prop", desc);
        arr.Add(skillLevel);

        if (skill_level < 30 && value != null)
        {
            arr.Add(value);
            value = null;
        }

        desc = LPCValueFactory.CreateArray();
        skillLevel = LPCValueFactory.CreateMapping();
        desc.AsArray.Add(LPCValueFactory.Create(4693));
        desc.AsArray.Add(LPCValueFactory.Create(200));
        desc.AsArray.Add(LPCValueFactory.Create(22166));
        desc.AsArray.Add(LPCValueFactory.Create(1));
        desc.AsArray.Add(LPCValueFactory.Create(5));
        skillLevel.AsMapping.Add("level", LPCValueFactory.Create(30));
        skillLevel.AsMapping.Add("prop", desc);
        value = skillLevel;
        if (skill_level < 31 && value != null)
        {
            arr.Add(value);
            value = null;
        }

        desc = LPCValueFactory.CreateArray();
        skillLevel = LPCValueFactory.CreateMapping();
        desc.AsArray.Add(LPCValueFactory.Create(2811));
        // The level-31 entry grows by 200 per level, the steepest rate in the list; skill_level 35
        // gives (35 - 30) × 200 = 1000.
        if (skill_level > 30)
            desc.AsArray.Add(LPCValueFactory.Create((skill_level - 30) * 200));
        else
            desc.AsArray.Add(LPCValueFactory.Create("?"));
        skillLevel.AsMapping.Add("level", LPCValueFactory.Create(31));
        skillLevel.AsMapping.Add("prop", desc);
        arr.Add(skillLevel);

        if (skill_level < 35 && value != null)
        {
            arr.Add(value);
            value = null;
        }

        desc = LPCValueFactory.CreateArray();
        skillLevel = LPCValueFactory.CreateMapping();
        desc.AsArray.Add(LPCValueFactory.Create(4693));
        desc.AsArray.Add(LPCValueFactory.Create(200));
        desc.AsArray.Add(LPCValueFactory.Create(22166));
        desc.AsArray.Add(LPCValueFactory.Create(1));
        desc.AsArray.Add(LPCValueFactory.Create(6));
        skillLevel.AsMapping.Add("level", LPCValueFactory.Create(35));
        skillLevel.AsMapping.Add("prop", desc);
        value = skillLevel;
        if (skill_level < 36 && value != null)
        {
            arr.Add(value);
            value = null;
        }

        desc = LPCValueFactory.CreateArray();
        skillLevel = LPCValueFactory.CreateMapping();
        desc.AsArray.Add(LPCValueFactory.Create(2772));
        if (skill_level > 35)
            desc.AsArray.Add(LPCValueFactory.Create((skill_level - 35) * 50));
        else
            desc.AsArray.Add(LPCValueFactory.Create("?"));
        skillLevel.AsMapping.Add("level", LPCValueFactory.Create(36));
        skillLevel.AsMapping.Add("prop", desc);
        arr.Add(skillLevel);

        if (skill_level < 40 && value != null)
        {
            arr.Add(value);
            value = null;
        }

        desc = LPCValueFactory.CreateArray();
        skillLevel = LPCValueFactory.CreateMapping();
        desc.AsArray.Add(LPCValueFactory.Create(4693));
        desc.AsArray.Add(LPCValueFactory.Create(200));
        desc.AsArray.Add(LPCValueFactory.Create(22166));
        desc.AsArray.Add(LPCValueFactory.Create(1));
        desc.AsArray.Add(LPCValueFactory.Create(7));
        skillLevel.AsMapping.Add("level", LPCValueFactory.Create(40));
        skillLevel.AsMapping.Add("prop", desc);
        value = skillLevel;
        if (skill_level < 41 && value != null)
        {
            arr.Add(value);
            value = null;
        }

        desc = LPCValueFactory.CreateArray();
        skillLevel = LPCValueFactory.CreateMapping();
        desc.AsArray.Add(LPCValueFactory.Create(2993));
        if (skill_level > 40)
            desc.AsArray.Add(LPCValueFactory.Create((skill_level - 40) * 50));
        else
            desc.AsArray.Add(LPCValueFactory.Create("?"));
        skillLevel.AsMapping.Add("level", LPCValueFactory.Create(41));
        skillLevel.AsMapping.Add("prop", desc);
        arr.Add(skillLevel);

        if (skill_level < 45 && value != null)
        {
            arr.Add(value);
            value = null;
        }

        desc = LPCValueFactory.CreateArray();
        skillLevel = LPCValueFactory.CreateMapping();
        desc.AsArray.Add(LPCValueFactory.Create(4693));
        desc.AsArray.Add(LPCValueFactory.Create(200));
        desc.AsArray.Add(LPCValueFactory.Create(22166));
        desc.AsArray.Add(LPCValueFactory.Create(1));
        desc.AsArray.Add(LPCValueFactory.Create(8));
        skillLevel.AsMapping.Add("level", LPCValueFactory.Create(45));
        skillLevel.AsMapping.Add("prop", desc);
        // The level-45 milestone is added last and without a condition, so it is always present.
        // From skill_level 45 up, the level-40 milestone is replaced before being added, so this
        // is the only milestone listed.
        arr.Add(skillLevel);

        return me;
    }
}
