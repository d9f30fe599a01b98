/*
 * Formulas for the bag, totem, enchant, lineage and devil equipment screens. Each one returns a
 * color, a boxed int or an LPCValue built from gem_cost_config values through COST. CALC_DEVIL
 * builds its property list with DevilProp, and CALC_DEVILBLOOD walks the lineage table.
 */
using Logic;
using Logic.LPC;

// 背包图腾、附魔材料、血统名额、恶魔之血和魔装属性要的公式：调用方按名字要它们
public partial class ScriptM
{
    // 图腾 level 级所在档次的颜色（按 CALC_EQUIP_RANK_EFFECT 的分段：0-20 白，21-60 蓝，61 以上黄，满级 95 暗金）
    static object CALC_BAG_TOTEM_COLOR(int level)
    {
        // Zero and negative levels also fall into the first band.
        if (level <= 20) return NGUIColor.WHITE;
        if (level <= 60) return NGUIColor.BLUE;
        if (level < 95) return NGUIColor.YELLOW;
        return NGUIColor.DARKGOLDEN;
    }

    // 图腾升到 level 级要的金钱和图腾碎片：每级的数在 gem_cost_config（totem1 金钱，totem2 碎片）
    static object CALC_TOTEM_UPGRADE_COST(Property user, string pos, int level)
    {
        LPCValue ret = LPCValueFactory.CreateMapping();
        // Both costs are linear in level: at level 10 with a totem1 value of 300 the money cost is
        // 3000.
        ret.AsMapping.Add("money", LPCValueFactory.Create(level * COST.GetConfigValue("totem1", 0)));
        ret.AsMapping.Add("chip", LPCValueFactory.Create(level * COST.GetConfigValue("totem2", 0)));
        return ret;
    }

    // 附魔材料每天的抽奖次数：免费（free）人人一样，魔石（gem）按 VIP 等级（gem_cost_config 的 enchant_gamble_free 免费次数，enchant_gamble_vip 每级 VIP 的魔石次数）
    static object CALC_ENCHANT_GAMBLE_MAX_NUM(int vipLevel, string type)
    {
        // Any type other than "free" is treated as the gem count, so VIP level 0 gives no gem
        // draws.
        if (type == "free")
            return COST.GetConfigValue("enchant_gamble_free", 0);
        return vipLevel * COST.GetConfigValue("enchant_gamble_vip", 0);
    }

    // 一个角色的血统格数：空格和可学的血统也占格（gem_cost_config 的 lineage_slot）
    static object CALC_MAX_LINEAGE_NUM(Property user)
    {
        return COST.GetConfigValue("lineage_slot", 0);
    }

    // 提取一个血统要的魔石（COST 的 LINEAGE_EXTRA_COST）
    static object CALC_CHAR_LINEAGE_EXTRA_COST(int lineageId)
    {
        return COST.LINEAGE_EXTRA_COST;
    }

    // 可合成的恶魔之血：第 i 个是血统 72+i（血统表从 72 起连着的行），各要 gem_cost_config 的 devil_blood_chip 块碎片（与等级无关）
    static object CALC_DEVILBLOOD(int level)
    {
        LPCValue ret = LPCValueFactory.CreateArray();
        // The walk stops at the first missing id, so a gap in the lineage table ends the list
        // there.
        for (int id = 72; GameConfig_lineage.FindById(id) != null; id++)
        {
            LPCValue v = LPCValueFactory.CreateMapping();
            v.AsMapping.Add("id", LPCValueFactory.Create(id));
            v.AsMapping.Add("count", LPCValueFactory.Create(COST.GetConfigValue("devil_blood_chip", 0)));
            ret.AsArray.Add(v);
        }
        return ret;
    }

    // 魔装的属性（equipment 行的 devil_prop）：levels 是主部件和各副部件的等级；部件都到 10 级起先给一条星级属性
    // （最低等级取整到十，每十级 gem_cost_config 的 devil_star 点，属性 520），再给各部件一条（每级 devil_part 点，属性 25）
    static object CALC_DEVIL(LPCArray levels)
    {
        LPCValue ret = LPCValueFactory.CreateArray();
        // 10000 is the starting minimum, so an empty levels array still yields one star entry
        // worth 1000 × devil_star and no part entries.
        int star = 10000;
        foreach (LPCValue v in levels.Values)
            star = System.Math.Min(star, v.AsInt);
        // Levels [23, 15, 40] give a minimum of 15, which yields one star step; [9, 30] give 9,
        // which yields no star entry.
        if (star >= 10)
            ret.AsArray.Add(DevilProp(520, star / 10 * COST.GetConfigValue("devil_star", 0)));
        // One part entry per level, in the order given: 23 gives 23 × devil_part.
        foreach (LPCValue v in levels.Values)
            ret.AsArray.Add(DevilProp(25, v.AsInt * COST.GetConfigValue("devil_part", 0)));
        return ret;
    }

    static LPCValue DevilProp(int id, int value)
    {
        // Each entry is a mapping whose prop is the pair [property id, value].
        LPCValue prop = LPCValueFactory.CreateArray();
        prop.AsArray.Add(LPCValueFactory.Create(id));
        prop.AsArray.Add(LPCValueFactory.Create(value));
        LPCValue v = LPCValueFactory.CreateMapping();
        v.AsMapping.Add("prop", prop);
        return v;
    }

    // 分解一本 level 级技能书得到的领悟点（每级 gem_cost_config 的 skill_book_decompose 点）
    static object CALC_SKILL_LEARN_POINT_BY_DECOMPOSE(int level)
    {
        return level * COST.GetConfigValue("skill_book_decompose", 0);
    }

    // 宠物 200、201、202 的魂石说明里代替技能一行的文字
    static object CALC_STONE_DESC_2()
    {
        return L.CALC_STONE_DESC_2;
    }

    static object CALC_STONE_DESC_3()
    {
        return L.CALC_STONE_DESC_3;
    }

    static object CALC_STONE_DESC_5()
    {
        return L.CALC_STONE_DESC_5;
    }
}
