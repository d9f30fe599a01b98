/*
 * Holds the game's price table: fixed prices for currency, materials and upgrade tiers, plus
 * paid-currency prices read once from the gem_cost_config table through GetConfigValue, with the
 * number written in code kept as the fallback. Static field initializers run in textual order the
 * first time the class is touched, so every GetConfigValue-backed field is read then and keeps
 * that result afterwards. The lookup returns the fallback whenever the in-game flag is off, so the
 * moment of first access decides which set of values the game uses. Cost methods below choose a
 * price by level, count or layer, mostly by if/switch ladders that read config keys on every call.
 */
using UnityEngine;

/// <summary>
/// Derives from MonoBehaviour, yet every member here is static, so callers use the class name and
/// need no instance.
/// </summary>
public class COST : MonoBehaviour {
    /// <summary>
    /// The const tiers are fixed at compile time and are copied into calling code, so changing one
    /// needs a rebuild of its callers; the static int fields further down are ordinary fields that
    /// code can also reassign at runtime.
    /// </summary>
    public const int UPGRADE_LINEAGE_LEVEL_1_TO_5 = 300;
    public const int UPGRADE_LINEAGE_LEVEL_6_TO_10 = 900;
    public const int UPGRADE_LINEAGE_LEVEL_11_TO_15 = 1500;
    public const int UPGRADE_LINEAGE_LEVEL_16_TO_20 = 3000;
    public const int UPGRADE_LINEAGE_LEVEL_21_TO_25 = 5000;
    public const int UPGRADE_LINEAGE_LEVEL_26_TO_30 = 7000;
    public const int UPGRADE_LINEAGE_LEVEL_31_TO_35 = 9000;
    public const int UPGRADE_LINEAGE_LEVEL_36_TO_40 = 12000;
    public const int UPGRADE_LINEAGE_LEVEL_41_TO_45 = 15000;
    public const int UPGRADE_LINEAGE_LEVEL_46_TO_50 = 18000;
    public const int UPGRADE_LINEAGE_LEVEL_51_TO_55 = 22000;
    /// <summary>
    /// Level 56 and above reuses the 51 to 55 price, so the tier list stays flat from there on.
    /// </summary>
    public const int UPGRADE_LINEAGE_LEVEL_56_TO = 22000;
    
    
   //5元
    public static int BANK_EXCHANGE_1 = GetConfigValue("bank_exchange1", 5);
    /// <summary>
    /// Reads the same key as BANK_EXCHANGE_1, so both fields always get one configured number, and
    /// changing bank_exchange1 moves both tiers at once.
    /// </summary>
    public static int BANK_EXCHANGE_2_TO_5 = GetConfigValue("bank_exchange1", 5);
    
    public static int BANK_EXCHANGE_6_TO_10 = GetConfigValue("bank_exchange2", 10);
    public static int BANK_EXCHANGE_11_TO_20 = GetConfigValue("bank_exchange3", 20);
    public static int BANK_EXCHANGE_21_TO_25 = GetConfigValue("bank_exchange4", 30);
    public static int BANK_EXCHANGE_26_TO_30 = GetConfigValue("bank_exchange5", 50);
    /// <summary>
    /// Shares key bank_exchange5 with the 26 to 30 tier, so levels 26 through 40 come out at one
    /// price.
    /// </summary>
    public static int BANK_EXCHANGE_31_TO_40 = GetConfigValue("bank_exchange5", 50);
   //75
    public static int BANK_EXCHANGE_41_TO_50 = GetConfigValue("bank_exchange6", 75);
   //100
    public static int BANK_EXCHANGE_51_TO_75 = GetConfigValue("bank_exchange7", 100);
   //150
    public static int BANK_EXCHANGE_76_TO_100 = GetConfigValue("bank_exchange8", 150);
   //200
    public static int BANK_EXCHANGE_101_TO_200 = GetConfigValue("bank_exchange9", 200);
   //创建联盟
    public static int CREATE_ALLIES = GetConfigValue("creat_group", 198);
   //基础捐赠
    public static int BASE_DONATE = 5000;
   //普通捐赠
    public static int NORMAL_DONATE = 100000;
   //高级捐赠
    public static int ADVANCE_DONATE = GetConfigValue("gang_donate", 98);
   //购买体力上限消耗为联盟币
    public static int[] BUY_ENERGY_LIMIT_COST_ALLIES_COIN = { 200, 400, 800, 1600, 4000, 8000, 12000, 16000, 24000, 32000 };
    /// <summary>
    /// Each limit array doubles at first and then grows more slowly; the energy and baggage arrays
    /// have ten entries, the pet and base lineage arrays nine, and the advance lineage array seven.
    /// </summary>
    public static int[] BUY_BAGGAGE_LIMIT_COST_ALLIES_COIN = { 250, 500, 1000, 2000, 5000, 10000, 15000, 20000, 30000, 40000 };
    public static int[] BUY_PET_LIMIT_COST_ALLIES_COIN = { 1000, 2000, 4000, 10000, 20000, 30000, 40000, 60000, 80000 };
    public static int[] BUY_BASE_LINEAGE_LIMIT_COST_ALLIES_COIN = { 2000, 4000, 8000, 20000, 40000, 60000, 80000, 120000, 160000 };
    public static int[] BUY_ADVANCE_LINEAGE_LIMIT_COST_ALLIES_COIN = { 8000, 20000, 40000, 60000, 80000, 120000 ,160000};
   //神力训练
    public static int[] SHOOT_TRAINING = { 1000, 2000, 4000, 8000, 20000 };
    /// <summary>
    /// Life training uses the same five prices as shoot training, and the training arrays match
    /// what the Get...TrainningCost formulas below return for levels 0 to 4.
    /// </summary>
    public static int[] LIFE_TRAINING = { 1000, 2000, 4000, 8000, 20000 };
    /// <summary>
    /// Speed training climbs by 20000 per level and adds an extra 20000 only at level 4, which
    /// matches GetSpeedTrainningCost.
    /// </summary>
    public static int[] SPEED_TRAINING = { 20000, 40000, 60000, 80000, 120000 };
    public static int[] THROUGH_TRAINING = { 2000, 4000, 8000, 20000,40000 };
    public static int[] BREAK_TRAINING = { 4000, 8000, 20000, 40000, 60000 };
   //聚契
    public static int COLLECT_1_WHITE_SOUL = 8000;
    public static int COLLECT_WHITE_SOUL_GLOW_UP = 2000;
    /// <summary>
    /// The white soul gather prices come in groups: a fixed price for one gather, a fixed glow-up
    /// price, and a speed-up price read from config; the faster and blue groups below use the same
    /// layout with larger numbers.
    /// </summary>
    public static int COLLECT_WHITE_SOUL_SPEED_UP = GetConfigValue("evocation1", 6);

    public static int FASTER_COLLECT_1_WHITE_SOUL = 80000;
    public static int FASTER_COLLECT_WHITE_SOUL_GLOW_UP = 20000;
    public static int FASTER_COLLECT_WHITE_SOUL_SPEED_UP = GetConfigValue("evocation2", 60);

    public static int COLLECT_1_BLUE_SOUL = 40000;
    public static int COLLECT_BLUE_SOUL_GLOW_UP = 5000;
    public static int COLLECT_BLUE_SOUL_SPEED_UP = GetConfigValue("evocation3", 30);

    public static int FASTER_COLLECT_1_BLUE_SOUL = 400000;
    public static int FASTER_COLLECT_BLUE_SOUL_GLOW_UP = 50000;
    public static int FASTER_COLLECT_BLUE_SOUL_SPEED_UP = GetConfigValue("evocation4", 300);
   //召唤金魂
    public static int EXCHANGE_GOLD_SOUL = 10;
    /// <summary>
    /// This initializer copies EXCHANGE_GOLD_SOUL, so it depends on textual order: it gets 10 only
    /// because that field sits above it, and it would read 0 if the two lines swapped.
    /// </summary>
    public static int BLUE_SOUL_EXCHANGE = EXCHANGE_GOLD_SOUL;
    public static int EXCHANGE_BLUE_SOUL = 10;
    public static int WHITE_SOUL_EXCHANGE = EXCHANGE_BLUE_SOUL;
    /// <summary>
    /// The new blue soul prices come in single and ten-pull pairs, each with its own config key, so
    /// a ten-pull discount is set in the table and not worked out here.
    /// </summary>
    public static int NEW_VER_BLUE_SOUL_1 = GetConfigValue("evocation7", 75);
    public static int NEW_VER_BLUE_SOUL_10 = GetConfigValue("evocation8", 658);
    public static int NEW_VER_BLUE_SOUL_1_VELLANO = GetConfigValue("evocation5", 135);
    public static int NEW_VER_BLUE_SOUL_10_VELLANO = GetConfigValue("evocation6", 1200);
   //竞技场
    public static int CHEST_REFRESH = GetConfigValue("arena2", 20);
    /// <summary>
    /// The arena entries read keys arena1 to arena3 in a different order from their field order, so
    /// the key names and not the positions decide which price goes where.
    /// </summary>
    public static int CHANLLENGT_CLEAR_TIME_CD = GetConfigValue("arena1", 20);
    public static int CONTINUOUS_CUT_REFRESH = GetConfigValue("arena3", 20);
   //锦标赛
    public static int AUTO_SIGH_UP = GetConfigValue("tournament5", 28);
    public static int AUTO_PRAYER = GetConfigValue("tournament4", 158);
    /// <summary>
    /// The first two hand-prayer tiers are fixed amounts; tiers three to five come from tournament1
    /// to tournament3.
    /// </summary>
    public static int HAND_PRAYER_1 = 30000;
    public static int HAND_PRAYER_2 = 50000;
    public static int HAND_PRAYER_3 = GetConfigValue("tournament1", 18);
    public static int HAND_PRAYER_4 = GetConfigValue("tournament2", 38);
    public static int HAND_PRAYER_5 = GetConfigValue("tournament3", 68);
   //购买普通抽奖
    public static int BUY_1_NORMAL = 100000;
    public static int BUY_1_NORMAL_GAME_BOX = 180000;
    public static int BUY_10_NORMAL = 900000;
    public static int BUY_10_NORMAL_GAME_BOX = 1620000;
   //购买神迹抽奖
    public static int BUY_1_ADVANCE = GetConfigValue("buy_enchant1", 220);
    /// <summary>
    /// The game-box variants of the advance draw have their own keys and are not derived from the
    /// plain prices.
    /// </summary>
    public static int BUY_1_ADVANCE_GAME_BOX = GetConfigValue("buy_enchant3", 396);
    public static int BUY_10_ADVANCE = GetConfigValue("buy_enchant2", 1980);
    public static int BUY_10_ADVANCE_GAME_BOX = GetConfigValue("buy_enchant4", 3560);
   //每日钻石抽奖
    public static int DAILY_DIAMOND_LOTTERY = GetConfigValue("enchant_gamble1", 38);
    public static int DAILY_DIAMOND_LOTTERY_GAME_BOX = GetConfigValue("enchant_gamble2", 88);
   //圣火仪式
    public static int LIGHT_GOD_FIRE = GetConfigValue("god_kingdom1", 998);
    /// <summary>
    /// God road combat has no tier for the first fight; tiers start at 2, and 11 or more shares one
    /// value.
    /// </summary>
    public static int GOD_ROAD_COMBAT_2_TO_5 = GetConfigValue("god_kingdom2", 38);
    public static int GOD_ROAD_COMBAT_6_TO_10 = GetConfigValue("god_kingdom3", 68);
    public static int GOD_ROAD_COMBAT_11_TO = GetConfigValue("god_kingdom4", 98);
    /// <summary>
    /// Skill upgrade tiers run in steps of ten levels, god_kingdom5 to god_kingdom14, and
    /// everything from 91 up shares the last key.
    /// </summary>
    public static int GOD_SKILL_UPGRADE_1_TO_10 = GetConfigValue("god_kingdom5", 98);
    public static int GOD_SKILL_UPGRADE_11_TO_20 = GetConfigValue("god_kingdom6", 198);
    public static int GOD_SKILL_UPGRADE_21_TO_30 = GetConfigValue("god_kingdom7", 298);
    public static int GOD_SKILL_UPGRADE_31_TO_40 = GetConfigValue("god_kingdom8", 498);
    public static int GOD_SKILL_UPGRADE_41_TO_50 = GetConfigValue("god_kingdom9", 698);
    public static int GOD_SKILL_UPGRADE_51_TO_60 = GetConfigValue("god_kingdom10", 998);
    public static int GOD_SKILL_UPGRADE_61_TO_70 = GetConfigValue("god_kingdom11", 1298);
    public static int GOD_SKILL_UPGRADE_71_TO_80 = GetConfigValue("god_kingdom12", 1588);
    public static int GOD_SKILL_UPGRADE_81_TO_90 = GetConfigValue("god_kingdom13", 1988);
    public static int GOD_SKILL_UPGRADE_91_TO = GetConfigValue("god_kingdom14", 2588);
   //宠物淬炼
    public static float WHITE_PET_QUENCH_RATE = 0.3f;
    /// <summary>
    /// White and blue quench rates are equal floats; gold uses a higher rate.
    /// </summary>
    public static float BLUE_PET_QUENCH_RATE = 0.3f;
    public static float GOLD_PET_QUENCH_RATE = 0.75f;
    public static int QUENCH_SKILL_COST = 1;
   //购买招财神像
    public static int[] BUY_DEMON_STATUE = { GetConfigValue("invest_gem1", 900), GetConfigValue("invest_gem2", 3000), GetConfigValue("invest_gem3", 9000) };
   //还原技能天赋点折扣
    public static int RESTORE_TALENT_SKILL_POINT_COST = GetConfigValue("talent7", 28);
    /// <summary>
    /// The first four faith tiers share one price, so through level 20 the tier boundaries do not
    /// change the cost.
    /// </summary>
    public static int GROW_FAITH_LV_1_TO_5 = 500;
    public static int GROW_FAITH_LV_6_TO_10 = 500;
    public static int GROW_FAITH_LV_11_TO_15 = 500;
    public static int GROW_FAITH_LV_16_TO_20 = 500;
    public static int GROW_FAITH_LV_21_TO_25 = 800;
    public static int GROW_FAITH_LV_26_TO_30 = 1000;
    public static int GROW_FAITH_LV_31_TO_35 = 2000;
    public static int GROW_FAITH_LV_36_TO_40 = 3000;
    public static int GROW_FAITH_LV_41_TO_45 = 4000;
    public static int GROW_FAITH_LV_46_TO_50 = 5000;

    /// <summary>
    /// Extra lineage slots are priced from key pet12, falling back to 28 when the lookup misses.
    /// </summary>
    public static int LINEAGE_EXTRA_COST = GetConfigValue("pet12", 28);//武圣  购买子嗣的名额

    public static int PET_FORGET_SKILL_COST = GetConfigValue("pet13", 28);    
    public static int PET_COMPOSE_COST = GetConfigValue("pet14", 998);
    public static int PET_DEGRADE_SKILL_COST = 1;
    public static int ROLE_UPGRADE_SKILL_COST = 1;
    /// <summary>
    /// The book upgrade tiers are fixed amounts; the gem tiers below price the same level bands
    /// from config.
    /// </summary>
    public static int BOOK_UPGRADE_COST_LV_TO_5 = 500;
    public static int BOOK_UPGRADE_COST_LV_6_TO_10 = 1000;
    public static int BOOK_UPGRADE_COST_LV_11_TO_15 = 1500;
    public static int BOOK_UPGRADE_COST_LV_16_TO_20 = 3500;
    public static int BOOK_UPGRADE_COST_LV_21_TO_25 = 6000;
    public static int BOOK_UPGRADE_COST_LV_26_TO_30 = 12000;
    public static int BOOK_UPGRADE_COST_LV_31_TO_35 = 20000;
    public static int BOOK_UPGRADE_COST_LV_36_TO_40 = 30000;
    public static int BOOK_UPGRADE_COST_LV_41_TO_45 = 35000;
    public static int BOOK_UPGRADE_COST_LV_46_TO_50 = 40000;
    public static int BOOK_UPGRADE_COST_LV_51_TO_55 = 45000;
    public static int BOOK_UPGRADE_COST_LV_56_TO = 50000;

    public static int BOOK_UPGRADE_COST_GEM_LV1 = GetConfigValue("pet_equip1", 28);
    /// <summary>
    /// Levels 1 and 2 to 5 both read pet_equip1, so they always have the same price.
    /// </summary>
    public static int BOOK_UPGRADE_COST_GEM_LV2_TO_5 = GetConfigValue("pet_equip1", 28);
    public static int BOOK_UPGRADE_COST_GEM_LV_6_TO_10 = GetConfigValue("pet_equip2", 48);
    public static int BOOK_UPGRADE_COST_GEM_LV_11_TO_15 = GetConfigValue("pet_equip3", 68);
    public static int BOOK_UPGRADE_COST_GEM_LV_16_TO_20 = GetConfigValue("pet_equip4", 148);
    public static int BOOK_UPGRADE_COST_GEM_LV_21_TO_25 = GetConfigValue("pet_equip5", 228);
    public static int BOOK_UPGRADE_COST_GEM_LV_26_TO_30 = GetConfigValue("pet_equip6", 428);
    public static int BOOK_UPGRADE_COST_GEM_LV_31_TO_35 = GetConfigValue("pet_equip7", 698);
    public static int BOOK_UPGRADE_COST_GEM_LV_36_TO_40 = GetConfigValue("pet_equip8", 998);
    public static int BOOK_UPGRADE_COST_GEM_LV_41_TO_45 = GetConfigValue("pet_equip9", 1098);
    public static int BOOK_UPGRADE_COST_GEM_LV_46_TO_50 = GetConfigValue("pet_equip10", 1228);
    public static int BOOK_UPGRADE_COST_GEM_LV_51_TO_55 = GetConfigValue("pet_equip11", 1368);
    public static int BOOK_UPGRADE_COST_GEM_LV_56_TO = GetConfigValue("pet_equip12", 1498);
    public static int BOOK_DEGRADE_COST_GEM = GetConfigValue("pet_equip13", 28);

   //武神 添加养炼精气材料最大折扣配置
    public static int ENCHANT_MATERIAL_MAX_COST_LV_1 = 10;
    /// <summary>
    /// These caps rise with level band, from 10 at level 1 to 500 at level 111 to 120; nothing
    /// shown here reads them.
    /// </summary>
    public static int ENCHANT_MATERIAL_MAX_COST_LV_2_TO_10 = 20;
    public static int ENCHANT_MATERIAL_MAX_COST_LV_11_TO_20 = 30;
    public static int ENCHANT_MATERIAL_MAX_COST_LV_21_TO_30 = 40;
    public static int ENCHANT_MATERIAL_MAX_COST_LV_31_TO_40 = 50;
    public static int ENCHANT_MATERIAL_MAX_COST_LV_41_TO_50 = 70;
    public static int ENCHANT_MATERIAL_MAX_COST_LV_51_TO_60 = 100;
    public static int ENCHANT_MATERIAL_MAX_COST_LV_61_TO_70 = 140;
    public static int ENCHANT_MATERIAL_MAX_COST_LV_71_TO_80 = 180;
    public static int ENCHANT_MATERIAL_MAX_COST_LV_81_TO_90 = 240;
    public static int ENCHANT_MATERIAL_MAX_COST_LV_91_TO_100 = 300;
    public static int ENCHANT_MATERIAL_MAX_COST_LV_101_TO_110 = 380;
    public static int ENCHANT_MATERIAL_MAX_COST_LV_111_TO_120 = 500;
   //武圣升阶
    public static int UPGRADE_DEVIL_LEVEL_1_TO_5 = 200;
    /// <summary>
    /// Devil upgrade tiers run in five-level bands up to level 100, with no tier beyond that.
    /// </summary>
    public static int UPGRADE_DEVIL_LEVEL_6_TO_10 = 500;
    public static int UPGRADE_DEVIL_LEVEL_11_TO_15 = 1000;
    public static int UPGRADE_DEVIL_LEVEL_16_TO_20 = 1500;
    public static int UPGRADE_DEVIL_LEVEL_21_TO_25 = 2000;
    public static int UPGRADE_DEVIL_LEVEL_26_TO_30 = 2500;
    public static int UPGRADE_DEVIL_LEVEL_31_TO_35 = 3000;
    public static int UPGRADE_DEVIL_LEVEL_36_TO_40 = 4000;
    public static int UPGRADE_DEVIL_LEVEL_41_TO_45 = 6000;
    public static int UPGRADE_DEVIL_LEVEL_46_TO_50 = 8000;
    public static int UPGRADE_DEVIL_LEVEL_51_TO_55 = 10000;
    public static int UPGRADE_DEVIL_LEVEL_56_TO_60 = 12000;
    public static int UPGRADE_DEVIL_LEVEL_61_TO_65 = 15000;
    public static int UPGRADE_DEVIL_LEVEL_66_TO_70 = 18000;
    public static int UPGRADE_DEVIL_LEVEL_71_TO_75 = 21000;
    public static int UPGRADE_DEVIL_LEVEL_76_TO_80 = 24000;
    public static int UPGRADE_DEVIL_LEVEL_81_TO_85 = 27000;
    public static int UPGRADE_DEVIL_LEVEL_86_TO_90 = 30000;
    public static int UPGRADE_DEVIL_LEVEL_91_TO_95 = 35000;
    public static int UPGRADE_DEVIL_LEVEL_96_TO_100 = 40000;
    public static int DEGRADE_DEVIL_COST = GetConfigValue("devil_equip1", 28);
   //送礼
    public static int FRIEND_GIFT_1 = 10000;
    public static int FRIEND_GIFT_2 = GetConfigValue("giving_gift1", 6);
    public static int FRIEND_GIFT_3 = GetConfigValue("giving_gift2", 18);
    public static int xx= 1;
   //拼图的钻石消耗
    public static int JIGSAW_PICK_GEM_COST_9 = GetConfigValue("jigsaw1", 30);
    /// <summary>
    /// Gem and money jigsaw prices are keyed by piece count (9, 16, 25, 36, 64, 100, 144); the 144
    /// gem tier reads jigsaw8 with the same fallback as the 100 tier.
    /// </summary>
    public static int JIGSAW_PICK_GEM_COST_16 = GetConfigValue("jigsaw2", 40);
    public static int JIGSAW_PICK_GEM_COST_25 = GetConfigValue("jigsaw3", 50);
    public static int JIGSAW_PICK_GEM_COST_36 = GetConfigValue("jigsaw4", 60);
    public static int JIGSAW_PICK_GEM_COST_64 = GetConfigValue("jigsaw5", 80);
    public static int JIGSAW_PICK_GEM_COST_100 = GetConfigValue("jigsaw6", 100);
    public static int JIGSAW_PICK_GEM_COST_144 = GetConfigValue("jigsaw8", 100);
    /// <summary>
    /// Each money price is the gem fallback for the same piece count times 1000.
    /// </summary>
    public static int JIGSAW_PICK_MONEY_COST_9 = 30000;
    public static int JIGSAW_PICK_MONEY_COST_16 = 40000;
    public static int JIGSAW_PICK_MONEY_COST_25 = 50000;
    public static int JIGSAW_PICK_MONEY_COST_36 = 60000;
    public static int JIGSAW_PICK_MONEY_COST_64 = 80000;
    public static int JIGSAW_PICK_MONEY_COST_100 = 100000;
    public static int JIGSAW_PICK_MONEY_COST_144 = 100000;
   //扫荡
    public static int MOP_UP_21_TO_25 = GetConfigValue("mop_up1", 1);
    /// <summary>
    /// Mop-up tiers start at level 21; for lower levels, GetMopUpFrom_1_To_15 and
    /// GetMopUpFrom_16_To_20 compute a price from the level instead.
    /// </summary>
    public static int MOP_UP_26_TO_30 = GetConfigValue("mop_up2", 5);
    public static int MOP_UP_31_TO_35 = GetConfigValue("mop_up3", 10);
    public static int MOP_UP_36_TO_40 = GetConfigValue("mop_up4", 15);
    public static int MOP_UP_41_TO_50 = GetConfigValue("mop_up5", 20);
    /// <summary>
    /// Elite mop-up has only two bands, covering 1 to 3 and 4 to 8.
    /// </summary>
    public static int ELITE_MOP_UP_1_TO_3 = GetConfigValue("elite_mop_up1", 5);
    public static int ELITE_MOP_UP_4_TO_8 = GetConfigValue("elite_mop_up2", 8);
   //精英放入
    public static int ELITE_CHALLENGE_4 = GetConfigValue("elite_instance1", 8);
    public static int ELITE_CHALLENGE_5 = GetConfigValue("elite_instance2", 18);
    public static int ELITE_CHALLENGE_6 = GetConfigValue("elite_instance3",28);
    public static int ELITE_CHALLENGE_7 = GetConfigValue("elite_instance4", 38);
    public static int ELITE_CHALLENGE_8 = GetConfigValue("elite_instance5", 58);
   //活动扫荡
    public static int ACTIVITY_MOP_UP_1_TO_5 = GetConfigValue("activity_mop_up1", 5);
    public static int ACTIVITY_MOP_UP_6_TO_10 = GetConfigValue("activity_mop_up2",8);
    public static int ACTIVITY_MOP_UP_11_TO_15 = GetConfigValue("activity_mop_up3", 18); 
    public static int ACTIVITY_MOP_UP_16_TO_20 = GetConfigValue("activity_mop_up4", 38);
    public static int ACTIVITY_MOP_UP_21_TO_25 = GetConfigValue("activity_mop_up5", 58);
    public static int ACTIVITY_MOP_UP_26_TO_30 = GetConfigValue("activity_mop_up6", 88);
   //沼泽探险
    public static int MOOR_EXPLORE_1 = 10000;
    public static int MOOR_EXPLORE_2 = 20000;
    public static int MOOR_EXPLORE_3 = 40000;
    public static int MOOR_EXPLORE_4 = GetConfigValue("moor_explore1", 38);
    public static int MOOR_EXPLORE_5 = GetConfigValue("moor_explore2", 68);
    /// <summary>
    /// Shares moor_explore2 with MOOR_EXPLORE_5, so attempts 5 through 10 all cost the same.
    /// </summary>
    public static int MOOR_EXPLORE_6_TO_10 = GetConfigValue("moor_explore2", 68);
    public static int MOOR_EXPLORE_11_TO_15 = GetConfigValue("moor_explore3", 98);
    public static int MOOR_EXPLORE_16_TO_20 = GetConfigValue("moor_explore4", 198);
    /// <summary>
    /// Shares moor_explore4 with the 16 to 20 tier, so every attempt from 16 on has one price.
    /// </summary>
    public static int MOOR_EXPLORE_21_TO = GetConfigValue("moor_explore4",198);

    /// <summary>
    /// The first sacrifice has fallback 0, so it is free unless the table sets pet_upgrade1.
    /// </summary>
    public static int PET_SACRIFICE_COST_1 = GetConfigValue("pet_upgrade1", 0);
    public static int PET_SACRIFICE_COST_2_TO_5 = GetConfigValue("pet_upgrade2", 38);
    public static int PET_SACRIFICE_COST_6_TO_10 = GetConfigValue("pet_upgrade3", 38);
    /// <summary>
    /// The 2 to 5 and 6 to 10 tiers read different keys but share the fallback 38.
    /// </summary>
    public static int PET_SACRIFICE_COST_11_TO = GetConfigValue("pet_upgrade4", 68);
   //刷新玩家列表
    public static int REFRESH_PLAYERS = GetConfigValue("rob_lineage5", 38);

   //下注消耗代价卷 根据第几届下注需要的代价卷
    public static int MATCH_BET_32_TO_16 = GetConfigValue("cross_war1", 5);
    /// <summary>
    /// Bet prices rise toward the final round, keyed cross_war1 to cross_war5 from the round of 32
    /// down.
    /// </summary>
    public static int MATCH_BET_16_TO_8 = GetConfigValue("cross_war2", 8);
    public static int MATCH_BET_8_TO_4 = GetConfigValue("cross_war3", 10);
    public static int MATCH_BET_4_TO_2 = GetConfigValue("cross_war4", 18);
    public static int MATCH_BET_2_TO_1 = GetConfigValue("cross_war5", 28);

    //////////////世界杯投注消耗/////////////////////////
    public static int WORLD_CUP_BET_GROUP = GetConfigValue("world_cup5", 18);
    /// <summary>
    /// The group-stage bet uses world_cup5 although it comes first here; the knockout rounds use
    /// world_cup1 to world_cup4.
    /// </summary>
    public static int WORLD_CUP_BET_16_INTO_8 = GetConfigValue("world_cup1", 18);
    public static int WORLD_CUP_BET_8_INTO_4 = GetConfigValue("world_cup2", 28);
    public static int WORLD_CUP_BET_SEMIFINALS = GetConfigValue("world_cup3", 38);
    public static int WORLD_CUP_BET_FINALS = GetConfigValue("world_cup4", 58);
    /////////////光棍节///////////////////////////////
    public static int VALENTINE_DAY = GetConfigValue("valentine", 1888);
   //中秋节卷轴
    public static int MID_AUTUMN_FESTIVAL_DAY = GetConfigValue("midautumn", 1888);
   //购买体力
    public static int BUY_ENERGY_1_2 = GetConfigValue("buy_vigor1", 28);
    public static int BUY_ENERGY_3_4 = GetConfigValue("buy_vigor2", 38);
    public static int BUY_ENERGY_5_6 = GetConfigValue("buy_vigor3", 68);
    public static int BUY_ENERGY_7_8 = GetConfigValue("buy_vigor4", 98);
    public static int BUY_ENERGY_9_10 = GetConfigValue("buy_vigor5", 128);
    /// <summary>
    /// Energy purchases are priced in pairs, 1-2, 3-4 and so on, and the eleventh and later share
    /// one price.
    /// </summary>
    public static int BUY_ENERGY_11 = GetConfigValue("buy_vigor6", 168);

    /// <summary>
    /// Worship tiers start at the second use.
    /// </summary>
    public static int WORSHIP_2 = GetConfigValue("worship1", 38);
    public static int WORSHIP_3 = GetConfigValue("worship2", 68);
    public static int WORSHIP_4 = GetConfigValue("worship3", 98);
   //降阶武圣
    public static int DEGRADE_GOD = GetConfigValue("god_equip8", 28);
   //决斗场消除cd
    public static int DUEL_CLEAR_TIME = GetConfigValue("duel1", 10);
   //入侵
    public static int HUMAN_INVADE = GetConfigValue("human_invade1", 28);
   //一颗宝石转换为金帝
    public static int ONE_GEM_TO_GOLD_SOUL = GetConfigValue("pet15", 1);
   //世界boss累积的伤害可以通过元宝进行补足功能
    public static int  WORLDBOSS_1 = GetConfigValue("world_boss1", 0);
    /// <summary>
    /// Every world boss entry falls back to 0, so when the lookup misses these top-ups are free.
    /// </summary>
    public static int WORLDBOSS_2 = GetConfigValue("world_boss2", 0);
    public static int WORLDBOSS_3 = GetConfigValue("world_boss3", 0);
    public static int WORLDBOSS_4 = GetConfigValue("world_boss4", 0);
    public static int WORLDBOSS_5 = GetConfigValue("world_boss5", 0);
    public static int WORLDBOSS_6 = GetConfigValue("world_boss6", 0);

    /// <summary>
    /// Gets a number from the gem_cost_config table by id, returning compareValue whenever the
    /// number can't be read. For example, GetConfigValue("pet1", 2) returns 2 when not in game or
    /// when no row has id pet1, and otherwise returns whatever the row's num column holds, even if
    /// that differs from 2.
    /// </summary>
    public static int GetConfigValue(string id, int compareValue)
    {
        // The message is built before the try block so the missing-row path and the exception path
        // can log the same text naming the id and the fallback.
        string smessage = string.Format("提示:gs底下gem_cost_config表未配置{0},当前取其默认值{1}\n" +
            "此报错不影响游戏运行,可能影响{0}的取值,Cost.cs中查找{0}获得更多信息",id, compareValue);
        try
        {
            // Outside the game the lookup is skipped silently, with no log, so static fields
            // initialized at that time keep their fallback for the whole run.
            if (!Logic.ME.isInGame)
                return compareValue;
            // A missing table instance logs a separate reload hint and does not use smessage.
            if (GameConfig_gem_cost_config.instance == null)
            {
                Debug.LogError("读取gem_cost_config.csv表数据失败,请重新刷表.");
                return compareValue;
            }
            // Looks up the row whose id column equals the key; a key that matches no row gives
            // null and is handled below.
            IRow row  = GameConfig_gem_cost_config.instance.FindByKey("id", id);
            if (row == null)
            {
                Debug.LogError(smessage);
                return compareValue;
            }else 
              return row.Query<int>("num");
        }
        catch (System.Exception )
        {
            // Any exception from the lookup or from converting num to int is logged and swallowed,
            // so callers always get an int back and never see the failure.
            Debug.LogError(smessage);
            return compareValue;
        }
    }

   //神力训练
    public static int GetShootTrainningCost(int skillLevel)
    {
        // Cost of training from skillLevel to the next level; each later term only switches on
        // above its threshold. Level 3: 4000 + 2000 + 2000 + 0 = 8000; level 4: 5000 + 3000 + 4000
        // + 8000 = 20000, matching SHOOT_TRAINING for levels 0 to 4. Level 5 goes on to 32000.
        return 1000 * (skillLevel + 1) + 1000 * Mathf.Max(skillLevel - 1, 0) + 2000 * Mathf.Max(skillLevel - 2, 0) + 8000 * Mathf.Max(skillLevel - 3, 0);

    }

    public static int GetLifeTrainningCost(int skillLevel)
    {
        // Same formula as shoot training, so the two always cost the same for any level.
        return 1000 * (skillLevel + 1) + 1000 * Mathf.Max(skillLevel - 1, 0) + 2000 * Mathf.Max(skillLevel - 2, 0) + 8000 * Mathf.Max(skillLevel - 3, 0);

    }

    public static int GetSpeedTrainningCost(int skillLevel)
    {
        // Level 2: 60000 + 0 = 60000; level 4: 100000 + 20000 = 120000, matching SPEED_TRAINING.
        return 20000 * (skillLevel + 1) + 20000 * Mathf.Max(skillLevel - 3, 0);

    }

    public static int GetThroughTrainningCost(int skillLevel)
    {
        // Level 3: 8000 + 4000 + 8000 + 0 = 20000; level 4: 10000 + 6000 + 16000 + 8000 = 40000,
        // matching THROUGH_TRAINING.
        return 2000 * (skillLevel + 1) + 2000 * Mathf.Max(skillLevel - 1, 0) + 8000 * Mathf.Max(skillLevel - 2, 0) + 8000 * Mathf.Max(skillLevel - 3, 0);
    }

    public static int GetBreakTrainningCost(int skillLevel)
    {
        // Level 2: 12000 + 8000 + 0 = 20000; level 4: 20000 + 24000 + 16000 = 60000, matching
        // BREAK_TRAINING.
        return 4000 * (skillLevel + 1) + 8000 * Mathf.Max(skillLevel - 1, 0) + 8000 * Mathf.Max(skillLevel - 2, 0) ;
       
    }

    //白魂刷新
    public static int GetWhitePetRefreshCost(int level)
    {
        // The checks run top down, so each later line only sees levels above the previous bound;
        // level 25 fails the first check and returns pet2.
        if (level <= 19) return GetConfigValue("pet1", 2);
        if (level <= 29) return GetConfigValue("pet2", 3);
        if (level <= 39) return GetConfigValue("pet3", 4);
        return GetConfigValue("pet4", 5);
    }

    //蓝魂刷新
    public static int GetBluePetRefreshCost(int level)
    {
        // Starts at 0, and the ranges below cover every int, so one branch always sets count;
        // levels 29 and below, including negatives, take pet5.
        int count = 0;
        if (level <= 29)
        {
            count = GetConfigValue("pet5", 10);
        }
        // Level 45 and above reads pet7 through either of the last two blocks, so those levels
        // share one price.
        if (level >= 30 && level <= 44)
        {
            count = GetConfigValue("pet6", 20);
        }
        if (level >= 45 && level <= 55)
        {
            count = GetConfigValue("pet7", 30);
        }
        if (level > 55)
        {
            count = GetConfigValue("pet7", 30);
        }
        return count;
    }

    //金魂刷新
    public static int GetGoldPetRefreshCost(int level)
    {
        return GetConfigValue("pet8", 30);
    }


    //白魂招募
    public static int GetWhitePetRecruitCost(int level)
    {
        // Integer division drops the ones digit first: level 25 gives 2 * 1000 = 2000, and any
        // level from 0 to 9 gives 0.
        return level / 10 * 1000;
    }

    //蓝魂招募
    public static int GetBluePetRecruitCost(int level)
    {
        int cost = 0;
        // Bands are tested in order: level 40 costs 2000 and level 41 costs 3000.
        if (level <= 25) cost = 1000;
        else if (level > 25 && level <= 40) cost = 2000;
        else if (level > 40 && level <= 55) cost = 3000;
        else if (level > 55 && level <= 65) cost = 4000;
        else if (level > 65 && level <= 75) cost = 5000;
        else if (level > 75 && level <= 85) cost = 6000;
        else if (level > 85 && level <= 95) cost = 7000;
        return cost;
    }

    //金魂招募
    public static int GetGoldPetRecruitCost(int level)
    {
        int cost = 0;
        // Level 59 costs 3000; levels 60 to 89 fall to the else branch and cost 4000; 90 and above
        // cost 8000.
        if (level < 60) cost = 3000;
        else if (level >= 90) cost = 8000;
        else cost = 4000;
        return cost;
    }

    #region 升级

    //种族天赋普通升级
    public static int GetNormalUpgradeTalentCost(int step)
    {
        // The step argument is ignored; every normal upgrade costs 500.
        return 500;
    }

    //种族天赋快速升级
    public static int GetFastUpgradeTalentCost(int iCurNum, int iVipLv)
    {
        // Prices by the count of fast upgrades already made, iCurNum, with a separate ladder for
        // VIP level 5 and up.
        int cost = 0;
        // Below VIP 5, the first upgrade (count 0 or less) already reads talent2, and counts 1 to
        // 4 read talent3.
        if (iVipLv < 5)
        {
            if (iCurNum <= 0)
                cost = GetConfigValue("talent2", 68);
            else if (iCurNum >= 1 && iCurNum < 5)
                cost = GetConfigValue("talent3", 68);
            else if (iCurNum >= 5 && iCurNum < 20)
                cost = GetConfigValue("talent4", 98);
            else if (iCurNum >= 20 && iCurNum < 30)
                cost = GetConfigValue("talent5", 128);
            else if (iCurNum >= 30)
                cost = GetConfigValue("talent6", 198);
        }
        else
        {
            // From VIP 5 the first upgrade reads talent1, which falls back to 0, and the whole
            // ladder moves down one step, so count 1 reads talent2 where a lower VIP player would
            // read talent3.
            if (iCurNum <= 0)
                cost = GetConfigValue("talent1", 0);
            else if (iCurNum >= 1 && iCurNum < 2)
                cost = GetConfigValue("talent2", 68);
            else if (iCurNum >= 2 && iCurNum < 5)
                cost = GetConfigValue("talent3", 68);
            else if (iCurNum >= 5 && iCurNum < 20)
                cost = GetConfigValue("talent4", 98);
            else if (iCurNum >= 20 && iCurNum < 30)
                cost = GetConfigValue("talent5", 128);
            else if (iCurNum >= 30)
                cost = GetConfigValue("talent6", 198);
        }
        return cost;
    }
    /// <summary>
    /// 扫荡现在改成基础扫荡
    /// </summary>
    public static int GetMopUpFrom_1_To_15(int level)
    {
        // Price grows linearly with level: level 12 costs 1200.
        return level * 100;
    }

    /// <summary>
    /// 扫荡现在已经没有了
    /// </summary>
    public static int GetMopUpFrom_16_To_20(int level)
    {
        // Same linear formula as the 1 to 15 version.
        return level * 100;
    }

    /// <summary>
    /// Prices a rob attempt by its ordinal times: the first is free, the second and third cost
    /// fixed amounts, and from the fourth on the price comes from config.
    /// </summary>
    public static int GetRobCountCost(int times)
    {
        int num = 0;
        // Counts of 1 or less, including 0 and negatives, are free; times 7 lands in the <= 10
        // branch and reads rob_lineage2.
        if (times <= 1)         num = 0;
        else if (times <= 2)    num = 10000;
        else if (times <= 3)    num = 30000;
        else if (times <= 4)    num = GetConfigValue("rob_lineage1", 38); 
        else if (times <= 5)    num = GetConfigValue("rob_lineage2", 68);
        else if (times <= 10)   num = GetConfigValue("rob_lineage2", 68);
        else if (times <= 15)   num = GetConfigValue("rob_lineage3", 98);
        else if (times <= 20)   num = GetConfigValue("rob_lineage4", 198);
        else                    num = GetConfigValue("rob_lineage4", 198);
        return num;
    }

    //魂兽技能翻牌消耗金钱
    public static int GetSkillBookGambleMoneyCost(int times)
    {
        // Price of the times-th flip in money: pairs of flips share a price, flips 6 to 9 share
        // 120000, and the tenth and every later flip cost 180000.
        if (times <= 1) return 0;
        if (times == 2) return 60000;
        if (times == 3) return 60000;
        if (times == 4) return 90000;
        if (times == 5) return 90000;
        if (times == 6) return 120000;
        if (times == 7) return 120000;
        if (times == 8) return 120000;
        if (times == 9) return 120000;
        // Reached for times 10 and above, so the price stops growing there.
        return 180000;
    }

    //魂兽技能翻牌消耗钻石
    public static int GetSkillBookGambleGemCost(int times)
    {
        // The first flip (times 1 or less) reads skill_book1; every later flip reads skill_book2.
        if (times <= 1) return GetConfigValue("skill_book1", 68);
        return GetConfigValue("skill_book2", 98);
    }

    //扩展天梯技能栏位
    public static int GetLearnPointsLibrarySkillCost(int layer)
    {
        // Price of learning a skill on library layer 1 to 7; layers 4 and 3 share 3000.
        switch (layer)
        {
            case 1: return 1800;
            case 2: return 2000;
            case 3: return 3000;
            case 4: return 3000;
            case 5: return 4000;
            case 6: return 6000;
            case 7: return 7000;
            // Any layer outside 1 to 7, including 0 or negative, falls here and costs the same as
            // layer 7.
            default: return 7000;
        }
    }
    public static int GetLearnPointExtendLibraryCost(int layer)
    {
        // Layer 1 and any layer outside 2 to 7 return 0, so only layers 2 to 7 are charged.
        if (layer == 2) return 10000;
        if (layer == 3) return 20000;
        if (layer == 4) return 30000;
        if (layer == 5) return 50000;
        if (layer == 6) return 80000;
        if (layer == 7) return 150000;
        return 0;
    }
    public static int GetGemExtendLibraryCost(int layer)
    {
        // Gem counterpart of GetLearnPointExtendLibraryCost over the same layers 2 to 7, with each
        // price from config; any other layer returns 0.
        if (layer == 2) return GetConfigValue("skill_book3", 1888);
        if (layer == 3) return GetConfigValue("skill_book4", 3888);
        if (layer == 4) return GetConfigValue("skill_book5", 5888);
        if (layer == 5) return GetConfigValue("skill_book6", 9888);
        if (layer == 6) return GetConfigValue("skill_book7", 12888);
        if (layer == 7) return GetConfigValue("skill_book8",19888);
        return 0;
    }

    //灵兽评定
    public static int GetPetGiftCost(int times)
    {
        // Evaluations come in pairs that share a fallback (68, 128), and the fifth and all later
        // ones, as well as 0 or negative counts, read pet_evaluate5.
        switch (times)
        {
            case 1: return GetConfigValue("pet_evaluate1", 68);
            case 2: return GetConfigValue("pet_evaluate2", 68);
            case 3: return GetConfigValue("pet_evaluate3", 128);
            case 4: return GetConfigValue("pet_evaluate4", 128);
            case 5: return GetConfigValue("pet_evaluate5", 198);
            default:return GetConfigValue("pet_evaluate5",198);
        }
    }

    //淬炼的时候所对应的价格
    public static int GetPetEvaluationCost(int evaluateLv)
    {
        // Fixed price per evaluate level: level 1 is free, and from level 2 the price rises to
        // 3000 at level 10.
        switch (evaluateLv)
        {
            case 1: return 0;
            case 2: return 10;
            case 3: return 30;
            case 4: return 50;
            case 5: return 100;
            case 6: return 300;
            case 7: return 500;
            case 8: return 1000;
            case 9: return 2000;
            case 10:return 3000;
            // Levels above 10 and levels 0 or below also cost 3000, so the price never goes past
            // that.
            default:return 3000;
        }
    }
    public static int GetQualifyingFoodCost(int times)
    {
        // Three bands by purchase count: 0 to 4 read Qualifying_1, 5 to 9 read Qualifying_2, and
        // 10 and above read Qualifying_3; the key names are case-sensitive strings passed to the
        // table lookup.
        if (times < 5) return GetConfigValue("Qualifying_1",28);
        if (times < 10) return GetConfigValue("Qualifying_2", 48);
        return GetConfigValue("Qualifying_3", 88);
    }
    #endregion
}
