/*
 * Keeps client-side activity state in static fields and answers UI questions about it: whether a
 * reward can be claimed, how many red-dot hints to show, and whether an activity window is open.
 * Answers come from the logged-in user's dbase through ME.user queries, from config tables, from
 * ScriptM formulas and from Communicate.ServerTime. Many checks unpack server values that are bit
 * fields, packed integers, or arrays whose length or positions encode progress. Counting methods
 * usually walk a formula-supplied reward list and call per-index status helpers in the same class.
 * The static constructor clears two fields on disconnect, and Init must run once so the
 * announcement panel loads after login.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Logic;
using Logic.LPC;
using UnityEngine;

namespace Logic
{
    /// <summary>
    /// 提供和活动有关的接口, 也暂时存储着活动状态.
    /// </summary>
    public class ActivityM
    {
        #region 进行中的活动. 跨天的活动会导致绿点位置重新计算.
        public static int wantedFinishTime = 0;
        public static int festivalActivityEndTime = 0;
        /// <summary>
        /// Starts at 259200 seconds, which is 3 × 24 × 3600.
        /// </summary>
        public static int jigsawRemainTime = 3 * 24 * 3600; // 招财猫拼图剩余时间(秒).
        #endregion

        /// <summary>
        /// 节日类型, 在节日活动期间, 中间的小图标是不一样的.
        /// 此处作为一个内部缓存. 需要在origin修改
        /// </summary>
        public static FestivalType curFestivalType = FestivalType.None;
        /// <summary>
        /// Declaration order fixes the underlying values: None is 0 and Max is 6. LabourDay and
        /// Anniversary come after Max, so they are 7 and 8, and Max is not an upper bound for every
        /// member.
        /// </summary>
        public enum FestivalType
        {
            None,
            NationalDay,
            ChristmasDay,
            SpringDay,
            ValentineDay,
            MidAutumnDay,
            Max,
            LabourDay,
            Anniversary,
        };

        /// <summary>
        /// 终极vip回馈活动. 领取过之后消失, 届时期也消失.
        /// </summary>
        public static int vipFeedbackFinishTime = 0;
        /// <summary>
        /// Bounds the day loop in IsSevenDaysTaskFinish to the 0-based day indexes 0 through 6.
        /// </summary>
        private const int MAX_DAY_NUM = 7;
        /// <summary>
        /// vip回馈对应的vip等级
        /// </summary>
        private static int[] vipLevels = { 3, 5, 7, 8, 9, 10 };

        /// <summary>
        ///  补偿发放活动. 有值就显示入口.
        /// </summary>
        public static LPCValue compensationReward;
        /// <summary>
        /// 系统补偿活动.
        /// </summary>
        public static LPCValue sysCompensationReward;

        /// <summary>
        ///  1表示显示的是一键领取，2表示显示的是二次确认框
        /// </summary>
        public static string rewardType;

        // 中秋活动的数据, 用于balance向服务器拿获奖状态.
        public static LPCValue midAutumnData = null;
        public static bool IsValentine = false;

        /// <summary>
        /// 情人节活动信息
        /// </summary>
        public static LPCValue valentineData = null;

        /// <summary>
        /// 水晶商店限时礼包的结束时间
        /// </summary>
        public static int CrystalGiftFinishTime = 0;
        public static int CrystalGiftStartTime = 0;
        /// <summary>
        /// 双旦充值抽奖活动
        /// </summary>
        public static int RebateActivityEndTime = 0;
        public static int RebateActivityStartTime = 0;
        public static LPCValue rebateData = null;
        public const int EVOLVE_TO_ELITE = 2;
        public const int EVOLVE_TO_LORD = 4;        

        /// <summary>
        /// 终极充值活动的结束时间.
        /// </summary>
        public static int rechargeRewardEndTime = 0;
        /// <summary>
        /// 终极充值活动的开始时间.
        /// </summary>
        public static int rechargeRewardStartTime = 0;
        /// <summary>
        /// Set through SetRechargeReward. GetRechargeRewardTimes reads it as a mapping with a
        /// "resist_record" array, and GetRechargeRewardType reads its "type" key.
        /// </summary>
        public static LPCValue rechargeReward = null;

        /// <summary>
        /// An array of per-step arrays: element 0 is the abyss step and element 1 is a rid that is
        /// compared with ME.GetRid(). The static constructor sets it back to null on disconnect.
        /// </summary>
        public static LPCValue abyssFirstKillInfo = null;

        /// <summary>
        /// 入侵活动的结束时间.
        /// </summary>
        public static int humanInvadeEndTime = 0;
        /// <summary>
        /// 入侵活动的开始时间.
        /// </summary>
        public static int humanInvadeStartTime = 0;
        /// <summary>
        /// GetHumanInvadeDataByStep reads this as an array of step entries.
        /// GetHumanInvadeRemindTimes, IsTodayBeSkill and IsTodayJoin read a "resist_record" key
        /// from it as a mapping.
        /// </summary>
        public static LPCValue humanInvadeData = null;

        #region 进入其他活动所需数据
        /// <summary>
        /// Maps an activity name to a time value. UpdateCountTime fills it, and GetCountTime
        /// returns 0 for any name never stored.
        /// </summary>
        static Dictionary<string, int> ActivityCountTime = new Dictionary<string, int>();
        #endregion

        #region 七天签到 和终极回馈
        /// <summary>
        ///  终极签到的最大天数
        /// </summary>
        public static int MorrowRewardMaxTimes = 7;
        #endregion

        #region CreditActivityReward（终极商城）
        /// <summary>
        /// Keyed by activity name, each value a mapping with optional int "start_time" and
        /// "end_time". The credit-shop window checks below read it.
        /// </summary>
        public static LPCValue creditRewardInfo = null;
        /// <summary>
        /// An ordered array of rank entries, each a mapping with "user_rid". GetRank only inspects
        /// the first three entries.
        /// </summary>
        public static LPCValue creditRewardRank = null;
        #endregion

        #region 消费榜活动
        /// <summary>
        /// rankName, myRank and myCost are returned unchanged by GetRankType, GetRankNumber and
        /// GetCostNumber; -1 stays in place until something assigns a value.
        /// </summary>
        public static LPCValue rankRewardInfo = null;
        public static string rankName = String.Empty;
        public static int myRank = -1;
        public static int myCost = -1;
        /// <summary>
        /// Starts as an empty mapping and is filled on the first call to getCostNames that finds it
        /// empty.
        /// </summary>
        private static LPCValue costNames = LPCValueFactory.CreateMapping();
        public static bool costTopIsHide = false;
        #endregion

        #region 运营活动
        /// <summary>
        /// Keyed by int activity id; each value is an array whose element 0 is the start time and
        /// element 1 the end time, as InOpActivity reads it.
        /// </summary>
        public static LPCValue OpActivitysTime = LPCValueFactory.CreateMapping();
        public static LPCValue OpActivitysMenu = LPCValueFactory.CreateMapping();
        /// <summary>
        /// Keyed by int activity id; element 0 of each entry is the array of reward items that
        /// GetData returns and the hint counters walk by index.
        /// </summary>
        public static LPCValue OpActivitysPanel = LPCValueFactory.CreateMapping();
        /// <summary>
        /// Built from a flat array written as alternating key and localized-text entries; the keys
        /// are operation-activity condition types.
        /// </summary>
        public static Dictionary<string, object> type2Desc = GameUtil.NewMapping(new object[]
        {
            "level", L.OpActivityPanel_1,
            "money", L.OpActivityPanel_2,
            "gem", L.OpActivityPanel_3,
            "mainline_cp0", L.OpActivityPanel_4,
            "mainline_cp1", L.OpActivityPanel_5,
            "pet_num", L.OpActivityPanel_6,
            "relation_level1", L.OpActivityPanel_7,
            "relation_level", L.OpActivityPanel_8,
            "relation_rep", L.OpActivityPanel_9,
            "lineage_num", L.OpActivityPanel_10,
            "miracle_num", L.OpActivityPanel_11,
            "rep_level", L.OpActivityPanel_12,
            "login", L.OpActivityPanel_13,
            "abyss", L.OpActivityPanel_14,
            "charge_bonus1", L.OpActivityPanel_15,
            "charge_bonus", L.OpActivityPanel_21,
            "cost_gem", L.OpActivityPanel_16,
            "cost_money", L.OpActivityPanel_17,
            "existing_gem", L.OpActivityPanel_18,
            "existing_money", L.OpActivityPanel_19,
            "moor_instance", L.OpActivityPanel_20,
            "have_pet", L.OpActivityPanel_22,
            "single_charge", L.OpActivityPanel_23,
            "totem_level", L.OpActivityPanel_24,
            "totem_level_all", L.OpActivityPanel_25,
            "gem1", L.OpActivityPanel_31,
            "single_charge1", L.OpActivityPanel_32,
            "pet_star", L.OpActivityPanel_33
        });

        /// <summary>
        /// Same flat key/text layout as type2Desc, here keyed by the source tags of money spending.
        /// </summary>
        public static Dictionary<string, object> money2Source = GameUtil.NewMapping(new object[]
        {
            "gamble", L.OpActivityPanel_101,
            "upgrade_totem", L.OpActivityPanel_102,
            "soul_upgrade", L.OpActivityPanel_103,
            "buy", L.OpActivityPanel_104,
            "soul_init", L.OpActivityPanel_105,
            "mop_up", L.OpActivityPanel_106,
            "donate", L.OpActivityPanel_107,
            "gift_giving", L.OpActivityPanel_108,
            "moor_explore", L.OpActivityPanel_109,
            "jigsaw_chip", L.OpActivityPanel_110,
            "rob_lineage", L.OpActivityPanel_111,
            "buy_tournament_sp_status", L.OpActivityPanel_112,
            "skill_book_gamble", L.OpActivityPanel_113
        });

        /// <summary>
        /// Same layout again, keyed by the source tags of gem spending.
        /// </summary>
        public static Dictionary<string, object> gem2Source = GameUtil.NewMapping(new object[]
        {
            "gamble", L.OpActivityPanel_51,
            "init_pet", L.OpActivityPanel_52,
            "buy", L.OpActivityPanel_53,
            "soul_upgrade", L.OpActivityPanel_54,
            "bank_exchange", L.OpActivityPanel_55,
            "rob_lineage", L.OpActivityPanel_56,
            "skill_book_gamble", L.OpActivityPanel_57,            
            "upgrade_pet", L.OpActivityPanel_58,
            "moor_explore", L.OpActivityPanel_59,
            "talent_upgrade", L.OpActivityPanel_60,
            "buy_enchant_material", L.OpActivityPanel_61,
            "recruit_and_upgrade_pet", L.OpActivityPanel_62,
            "vip_shop", L.OpActivityPanel_63,
            "buy_acitvity_shop_item", L.OpActivityPanel_64,
        });

        /// <summary>
        /// GetBonusDescByLPCValue uses these texts as format strings, with the reward amount as
        /// argument 0. Every key that appears in a bonus mapping must be present here, because that
        /// method indexes the dictionary directly.
        /// </summary>
        public static Dictionary<string, object> type2Reward = GameUtil.NewMapping(new object[]
        {
            "money", L.OpActivityPanel_71,
            "exp", L.OpActivityPanel_72,
            "gem", L.OpActivityPanel_73,
            "shop_gem", L.OpActivityPanel_74,
            "charge_vip", L.OpActivityPanel_75,
            "rep", L.OpActivityPanel_76,
            "totem_chip", L.OpActivityPanel_77,
            "lineage_point", L.OpActivityPanel_78,
            "faith", L.OpActivityPanel_79,
            "talent", L.OpActivityPanel_80,
            "skill_learn_point", L.OpActivityPanel_81,
            "gang_money", L.OpActivityPanel_82,
            "sp", L.OpActivityPanel_83,
            "bsp", L.OpActivityPanel_84,
            "gsp", L.OpActivityPanel_85,
            "vigor", L.OpActivityPanel_86,
            "oracle_friendly", L.OpActivityPanel_87,
            "devil_metal", L.OpActivityPanel_88,
        });
        #endregion

        #region 和红点计算相关
        public static bool commentEnable = true;
        #endregion

        #region 雅伢活动 狼主宠物
        public static string[] lordPetAcIcons = { L.ActivityM_11, L.ActivityM_12, L.ActivityM_13};//狼主宠物活动的的icon.
        public static string lordPetAcHalfIcon = L.ActivityM_14;
        // 以副本ccn为索引
        public static Dictionary<string, string> instanceCns = new Dictionary<string, string>()
        {
            {"4-7", L.ActivityM_6},
            {"5-1", L.ActivityM_7},
            {"5-3", L.ActivityM_8},
            {"5-5", L.ActivityM_9},
            {"5-7", L.ActivityM_10}
        };
        //状态索引
        public enum LordPetStatus
        {
            /// <summary>
            /// curLordPetStatus returns None when GetLordPetStep gives anything other than 0 to 4,
            /// including -1 when the task data is missing.
            /// </summary>
            None,
            S1, //没通第一轮副本
            S2, //通过第一轮通s
            S3, //通过第一轮通。有点点钱。
            S4, //通过第二轮副本 没有通过隆布拉托斯伏击战 或者没副本
            S5, //打过隆布拉托
            S6, //通过第三轮副本 没有通过隆布拉托斯伏击战 或者没副本
            S7, //打过狼史官
            S8, //通过第四轮副本 没有通过隆布拉托斯伏击战 或者没副本
            S9, //打过银牙
            S10, // 通过第五轮副本
            S11, // 打过摩多雷
        };        
        #endregion

        #region 公会战排名活动
        /// <summary>
        /// 此配置信息均存储在server
        /// </summary>
        public static LPCValue levelRankBonus;
        public static int levelRankStartTime;
        public static int levelRankEndTime;
        public static int levelRankMinLevel;
        /// <summary>
        /// Read by GetLevelRank; GetLevelRankBonusID turns it into a reward band when no server
        /// bonus id is stored.
        /// </summary>
        public static int levelRankRank;
        public static LPCValue levelRankInfo = LPCValueFactory.Create(); // 按进入等级排名活动的活动信息.
        #endregion

        #region 战功活动
        /// <summary>
        /// 此配置信息均存储在server
        /// </summary>
        public static LPCValue warfameBonus;
        public static int warfameStartTime;
        public static int warfamekEndTime;
        /// <summary>
        /// Read by GetWarFameRank and banded by GetWarFameBonusID in the same way as levelRankRank.
        /// </summary>
        public static int warfameRank;
        public static LPCValue warfameInfo = LPCValueFactory.Create(); // 按战功排名距离的信息.   
        #endregion

        /// <summary>
        /// Runs once, before the first use of the class, so the disconnect handler is registered
        /// exactly once. Fields other than the two cleared below keep their values across a
        /// reconnect.
        /// </summary>
        static ActivityM()
        {
            // Clearing abyssFirstKillInfo makes the abyss first-kill lookups return null or 0
            // until new data arrives, and a zero festivalActivityEndTime marks the festival as not
            // running.
            MsgM.eventDisconnect += () => { 
                abyssFirstKillInfo = null;
                festivalActivityEndTime = 0;
            };
        }

        /// <summary>
        /// 初始化公告信息
        /// </summary>
        public static void Init()
        {
            // Each call adds another handler to the login event, so calling Init twice would start
            // the announcement download twice on every login.
            ME.eventLoginOK += () =>
            {
                string downloadUrl = GameSetting.GetAnnouncementUrl();
                // The panel is skipped only when the server announcement URL is empty and the
                // local Announcement.txt read by GetTempAnnouncement is also empty; either source
                // is enough to load it.
                if (string.IsNullOrEmpty(downloadUrl) && string.IsNullOrEmpty(GetTempAnnouncement()))
                {
                    return;
                }
                // The prefab loads asynchronously with high priority, so the callback may run
                // after the scene has changed. That is why the parent object is looked up inside
                // the callback rather than before the download.
                ResourceCtr.DownLoad("prefabs/Announcement/", "ui_Announcement", (UnityEngine.Object ob) =>
                {
                    // If no root object named Model exists when the load finishes, the callback
                    // returns and nothing is shown.
                    GameObject model = GameObject.Find("/Model");
                    if (model == null)
                    {
                        return;
                    }
                    GameObjectLoader.InstantiateLayer(ob as GameObject, model.transform);
                }, ResourceCtr.PRIORITY.HIGHT);
            };
        }

        /// <summary>
        /// 获得某个节日礼包活动的完成情况
        /// </summary>
        public static bool GetHolidayFinished(int id)
        {
            // Id 0 needs any VIP rank above 0. Id n above 0 needs a rank strictly above
            // vipLevels[n-1]. For example, id 2 reads vipLevels[1] = 5, so rank 6 or more is
            // required. Valid ids are 0 to 6, matching the six-entry table.
            if ((id == 0 && VipM.GetUserVipRankLevel() > 0)
               || (id > 0 && VipM.GetUserVipRankLevel() > vipLevels[id-1]))
            {
                return true;
            }
            return false;
        }
        /// <summary>
        /// 获得某个悬赏活动的完成情况
        /// </summary>
        public static bool GetWantedFinished(int id)
        {            
            // Ids are 1-based bit positions in the packed "wanted_finish" int. Id 1 tests mask 1
            // and id 3 tests mask 4; the result is true only when that bit is set.
            int wanted_finish = ME.user.Query<int>("wanted_finish");                       
            return (wanted_finish & (1 << (id-1))) == (1 << (id-1));
        }

        /// <summary>
        /// 获得某个悬赏活动的领奖情况
        /// </summary>
        public static bool GetWantedBonus(int id)
        {
            // Uses the same 1-based bit layout as GetWantedFinished, applied to the "wanted_bonus"
            // int of claimed rewards.
            int wanted_bonus = ME.user.Query<int>("wanted_bonus");
            return (wanted_bonus & (1 << (id-1))) == (1 << (id-1));
        }

        /// <summary>
        /// 获得某个vip回馈活动的领奖情况
        /// </summary>
        public static bool GetHolidayFBBonus(int id)
        {
            // Unlike the wanted bit fields, this is a 0-based array indexed directly by id, where
            // 1 means claimed. A missing value, a non-array value or an id past the end all count
            // as not claimed.
            LPCValue vip_feedback_bonus = ME.user.Query("vip_feedback_bonus");
            if (vip_feedback_bonus == null || !vip_feedback_bonus.IsArray || id >= vip_feedback_bonus.AsArray.Count)
            {
                return false;
            }
            return vip_feedback_bonus.AsArray[id].AsInt == 1;
        }

        /// <summary>
        /// 累计充值是否满足条件可以领取
        /// </summary>
        public static bool CanGetChargeReward()
        {
            // Claimable when some charge has been recorded and fc_bonus is still 0. Missing keys
            // default to 0, so a user with no charge record gets false.
            int dailyCharge = ME.user.dbase.Query("charge_vip/sum_score", 0);
            int fcBonus = ME.user.dbase.Query("charge_vip/fc_bonus", 0);
            if (dailyCharge > 0 && fcBonus == 0)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// 返回悬赏活动可以获奖励的数量
        /// </summary>
        public static int WantedRewardNum()
        {
            // Only the length of the formula result matters: it sets how many wanted ids, 1
            // through Count, are checked. For example, with Count 3, wanted_finish 0b101 and
            // wanted_bonus 0b001, only id 3 is finished but unclaimed, so the result is 1.
            LPCValue vip_info=ScriptM.Formula<LPCValue>("CALC_WANTED_ACTIVITY_REWARD");
            if (vip_info == null || !vip_info.IsArray)
            {
                return 0;
            }

            int num = 0;
            for (int index = 1; index <= vip_info.AsArray.Count; index++)
            {
                if (GetWantedFinished(index) && !GetWantedBonus(index))
                {
                    num++;
                }
            }
            return num;
        }

        /// <summary>
        /// 返回终极回馈活动可以获奖励的数量
        /// </summary>
        public static int HolidayRewardNum()
        {
            // Returns 0 once server time passes vipFeedbackFinishTime, even if the formula lists
            // rewards.
            LPCValue vip_info = ScriptM.Formula<LPCValue>("CALC_FEEDBACK_ACTIVITY_REWARD");
            if (vip_info == null || !vip_info.IsArray || Communicate.ServerTime > vipFeedbackFinishTime)
            {
                return 0;
            }
            int num = 0;
            // The loop starts at 0 because both GetHolidayFinished and GetHolidayFBBonus treat id
            // 0 as the first feedback tier.
            for (int index = 0; index < vip_info.AsArray.Count; index++)
            {
                if (GetHolidayFinished(index) && !GetHolidayFBBonus(index))
                {
                    num++;
                }
            }
            return num;
        }

        /// <summary>
        /// 获得新人活动领奖情况
        /// </summary>
        public static bool CanGetNewCharReward()
        {
            // Claimable only while new_char_bonus is nonzero and GameUtil.IsGetReward reports the
            // stored fetch time as not yet claimed for the current period.
            int fetch_time = ME.user.Query<int>("fetch_new_char_bonus_time");
            if (ME.user.Query<int>("new_char_bonus") != 0 && !GameUtil.IsGetReward(fetch_time, 5))
            {
                return true;
            }
            return false;
        }
        // 新人活动
        public static bool GetNewCharRewardStatus()
        {
            return ME.user.Query<int>("new_char_bonus") > 0;
        }
        public static int GetNewCharRewardStep()
        {
            // Returns 6 whenever new_char_bonus is zero or negative; otherwise the stored step is
            // returned.
            if (ME.user.Query<int>("new_char_bonus") <= 0)
            {
                return 6;
            }
            return ME.user.Query<int>("new_char_bonus_step");
        }

        /// <summary>
        /// 获取累计充值活动所有奖励是否领取
        /// </summary>
        public static bool GetChargeRewardStatus()
        {
            // True while fc_bonus is 0, which includes the case where charge_vip has no fc_bonus
            // entry at all.
            int bonusStatus = ME.user.dbase.Query("charge_vip/fc_bonus", 0);
            return bonusStatus == 0;
        }

        /// <summary>
        /// Counts pending sign-in hints. Add one if fewer than 30 sign-ins exist and today's
        /// sign-in is not yet recorded. Add one more for each formula step already reached but not
        /// claimed.
        /// </summary>
        public static int ShowDailySignHint()
        {
            int count = ME.user.QueryAttrib("sign_in");
            int bonusCount = ME.user.QueryAttrib("sign_in_bonus");
            int step = 0;
            int reduceCount = 0;

            LPCValue vip_info = ScriptM.Formula<LPCValue>("CALC_SIGN_IN_REWARD");
            // The 30 cap means a user with 30 or more sign-ins never gets the daily hint, only
            // hints for unclaimed steps.
            if (count < 30 && !GameUtil.IsGetReward(ME.user.QueryAttrib("sign_in_time"), 5))
            {
                reduceCount += 1;
            }
            // A step counts when bonusCount < step ≤ count. For example, with count 7, bonusCount
            // 3 and steps [3, 7, 15], only step 7 qualifies and adds 1.
            for (var i = 0; i < vip_info.AsArray.Count; i++)
            {
                step = vip_info.AsArray[i].AsMapping["step"].AsInt;
                if (step <= count && step > bonusCount)
                {
                    reduceCount += 1;
                }
            }

            return reduceCount;
        }

        /// <summary>
        /// Each term is used only when its field exists as an int; a missing or non-int field adds
        /// 0.
        /// </summary>
        public static int CalCompensationcAmount(LPCValue info)
        {
            int levelCfc = 0;
            int vipCfc = 0;
            int basicCfc = 0;
            if (info.AsMapping["level_cfc"] != null && info.AsMapping["level_cfc"].IsInt)
            {
                levelCfc = info.AsMapping["level_cfc"].AsInt * ME.user.QueryAttrib("level");
            }
            if (info.AsMapping["vip_cfc"] != null && info.AsMapping["vip_cfc"].IsInt)
            {
                vipCfc = info.AsMapping["vip_cfc"].AsInt * VipM.GetUserVipRankLevel();
            }
            if (info.AsMapping["basic_amount"] != null && info.AsMapping["basic_amount"].IsInt)
            {
                basicCfc = info.AsMapping["basic_amount"].AsInt;
            }

            // For example, level_cfc 2 at level 40, vip_cfc 10 at VIP rank 3 and basic_amount 100
            // give 80 + 30 + 100 = 210.
            return levelCfc + vipCfc + basicCfc;
        }

        /// <summary>
        /// 应该是等级补偿.
        /// </summary>
        public static int GetCompensationReward()
        {
            // Returns 0 when there is no compensation or no "gem_value" key, so callers cannot
            // tell a zero-gem compensation from no compensation.
            if (compensationReward == null || !compensationReward.AsMapping.ContainsKey("gem_value"))
            {
                return 0;
            }
            return compensationReward.AsMapping["gem_value"].AsInt;
        }

        /// <summary>
        /// 系统补偿的奖励展示
        /// 
        /// 有描述就显示 1
        /// 没有描述 没奖励也不显示
        /// </summary>
        public static int GetSysCompensationReward()
        {
            // Returns 1 only when "compensate_info" is a non-empty mapping. A top-level "desc"
            // alone does not make this return 1.
            if (sysCompensationReward == null || !sysCompensationReward.IsMapping || 
                sysCompensationReward.AsMapping["compensate_info"] == null || !sysCompensationReward.AsMapping["compensate_info"].IsMapping ||
                sysCompensationReward.AsMapping["compensate_info"].AsMapping.Count == 0)
            {
                return 0;
            }
            return 1;
        }

        public static string GetCompensationDesc()
        {
            if (compensationReward == null || !compensationReward.AsMapping.ContainsKey("desc"))
            {
                return String.Empty;
            }
            return compensationReward.AsMapping["desc"].AsString;
        }

        /// <summary>
        /// 系统补偿的内容
        /// 优先显示sys_activity 的desc
        /// 没有的话 activity_ios_xxx 的desc
        /// </summary>
        public static string GetSysCompensationDesc()
        {
            // Prefers a non-empty top-level "desc". When that is missing or empty, it falls back
            // to "desc" inside "compensate_info". Either text gets the same markup prefix, and the
            // result is empty when neither exists.
            string content = String.Empty;
            if (sysCompensationReward != null)
            {
                if (sysCompensationReward.AsMapping.ContainsKey("desc") && !String.IsNullOrEmpty(sysCompensationReward.AsMapping["desc"].AsString))
                {
                    content = "[df624d]" + sysCompensationReward.AsMapping["desc"].AsString;
                }
                else if (sysCompensationReward.AsMapping["compensate_info"] != null)
                {
                    if (sysCompensationReward.AsMapping["compensate_info"].AsMapping.ContainsKey("desc") &&
                        !String.IsNullOrEmpty(sysCompensationReward.AsMapping["compensate_info"].AsMapping["desc"].AsString))  // 活动
                    {
                        content = "[df624d]" + sysCompensationReward.AsMapping["compensate_info"].AsMapping["desc"].AsString;
                    }
                }
            }
            return content;
        }

        /// <summary>
        /// The flag picks the table: true reads blacksmith_enchant, false reads blacksmith_enchase.
        /// Both are looked up by "id", and the method returns null when no row matches.
        /// </summary>
        public static string GetBlacksmithIcon(bool isEnchant, int enchaseID)
        {
            IRow row = null;
            if (isEnchant)
            {
                row = GameConfig_blacksmith_enchant.instance.FindByKey("id", enchaseID);
            }
            else
            {
                row = GameConfig_blacksmith_enchase.instance.FindByKey("id", enchaseID);
            }
            if (row != null)
            {
                return row.Query<string>("icon");
            }
            return null;
        }

        /// <summary>
        /// Same table choice as GetBlacksmithIcon, returning the row's "name" or null.
        /// </summary>
        public static string GetBlacksmithName(bool isEnchant, int enchaseID)
        {
            IRow row = null;
            if (isEnchant)
            {
                row = GameConfig_blacksmith_enchant.instance.FindByKey("id", enchaseID);
            }
            else
            {
                row = GameConfig_blacksmith_enchase.instance.FindByKey("id", enchaseID);
            }
            if (row != null)
            {
                return row.Query<string>("name");
            }
            return null;
        }

        /// <summary>
        /// Same table choice again; 0 is returned both for a missing row and for a row whose color
        /// is 0.
        /// </summary>
        public static int GetBlacksmithColor(bool isEnchant, int enchaseID)
        {
            IRow row = null;
            if (isEnchant)
            {
                row = GameConfig_blacksmith_enchant.instance.FindByKey("id", enchaseID);
            }
            else
            {
                row = GameConfig_blacksmith_enchase.instance.FindByKey("id", enchaseID);
            }
            if (row != null)
            {
                return row.Query<int>("color");
            }
            return 0;
        }

        /// <summary>
        /// Returns 0 when no data has arrived; otherwise the "end_time" key must exist, since it is
        /// read without a check.
        /// </summary>
        public static int GetMidAutumnEndTime()
        {
            if(midAutumnData == null)
            {
                return 0;
            }
            return midAutumnData.AsMapping["end_time"].AsInt;
        }

        /// <summary>
        /// Returns -1 when no data exists; otherwise it reads the nested mapping status.status.
        /// </summary>
        public static int GetMidAutumnStatus()
        {
            if(midAutumnData == null)
            {
                return -1;
            }
            return midAutumnData.AsMapping["status"].AsMapping["status"].AsInt;
        }

        public static int GetValentineEndTime()
        {
            if(valentineData == null)
            {
                return 0;
            }
            return valentineData.AsMapping["end_time"].AsInt;
        }

        /// <summary>
        /// Every level of extra_info.status is checked, so any missing piece returns -1 instead of
        /// a value.
        /// </summary>
        public static int GetValentineStatus()
        {
            if(valentineData == null || valentineData.AsMapping["extra_info"] == null || valentineData.AsMapping["extra_info"].AsMapping["status"] == null)
            {
                return -1;
            }
            return valentineData.AsMapping["extra_info"].AsMapping["status"].AsInt;
        }

        /// <summary>
        /// 判断是否已达到充值要求
        /// </summary>
        public static bool GetCrystalGiftFinished(int id, int gemNum)
        {
            // Tiers share one accumulated "crystal_gift_gem" total, and each tier only compares
            // that total with its own gemNum threshold.
            int crystal_gift_gem = ME.user.Query<int>("crystal_gift_gem");
            return crystal_gift_gem >= gemNum;
        }

        /// <summary>
        /// 判断充值达标后的领奖情况
        /// 5bit标识一个id
        /// </summary>
        public static int GetCrystalGiftBonus(int id)
        {
            // Each id owns a 5-bit field: id 1 uses bits 0–4 and id 2 uses bits 5–9, so values
            // range from 0 to 31. For example, crystal_gift_bonus 65 gives 1 for id 1 and 2 for id
            // 2.
            int crystal_gift_bonus = ME.user.Query<int>("crystal_gift_bonus");
            return (crystal_gift_bonus >> (((id - 1) * 5))) & 0x1f;
        }

        /// <summary>
        /// 判断所有礼包是否全部领取
        /// </summary>
        public static bool GetCrystalGiftAllBonus()
        {
            // Returns true when the formula gives no array. Otherwise it returns true only if
            // every tier's threshold is met and that tier's packed value is 0.
            LPCValue order = ScriptM.Formula<LPCValue>("CALC_CRYSTAL_GIFT_ACTIVITY_REWARD");
            if (order == null || !order.IsArray)
            {
                return true;
            }
            for (int index = 1; index <= order.AsArray.Count; ++index)
            {
                int gemNum = order.AsArray[index - 1].AsMapping["gemNum"].AsInt;
                // The formula array is 0-based while the packed ids are 1-based, hence index - 1
                // for the threshold and index for the bit field.
                if (!GetCrystalGiftFinished(index, gemNum) || GetCrystalGiftBonus(index) > 0)
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// 获取水晶商店任务数量
        /// </summary>
        public static int GetCrystalGiftNum()
        {
            // Sums the packed 5-bit values over every tier listed by the formula, so one tier can
            // add up to 31.
            LPCValue order = ScriptM.Formula<LPCValue>("CALC_CRYSTAL_GIFT_ACTIVITY_REWARD");
            if (order == null || !order.IsArray)
            {
                return 0;
            }
            int num = 0;
            for (int index = 1; index <= order.AsArray.Count; ++index)
            {
                num += GetCrystalGiftBonus(index);
            }
            return num;
        }

        /// <summary>
        /// 获取每日充值活动的领奖情况
        /// 0 表示没到要求
        /// 1 表示到要求，没领取
        /// 2 表示已经领取
        /// </summary>
        public static int GetDailyChargeBonus()
        {
            // Tiers are 10, 200 and 300. The highest tier reached picks the BonusStatus index, and
            // below 10 the result is 0.
            int daily = ME.user.QueryAttrib("daily_charge");
            if (daily >= 300)
            {
                return BonusStatus(3);
            }
            else if (daily >= 200)
            {
                return BonusStatus(2);
            }
            else if (daily >= 10)
            {
                return BonusStatus(1);
            }
            return 0;
        }

        /// <summary>
        /// The claimed array's length is the number of tiers already claimed. When the length
        /// equals index, the result is 2 for index 3 and 0 otherwise; any other length gives 1. For
        /// example, a charge of 250 with length 1 gives 1, and with length 2 gives 0.
        /// </summary>
        private static int BonusStatus(int index)
        {
            LPCValue daily_charge_bonus = ME.user.Query("daily_charge_bonus");
            if (daily_charge_bonus != null && daily_charge_bonus.IsArray && daily_charge_bonus.AsArray.Count == index)
            {
                if (index == 3)
                {
                    return 2;
                }
                return 0;
            }
            return 1;
        }

        /// <summary>
        /// 当日充值Button的红点个数
        /// </summary>
        public static int GetDailyChargeBonusNum()
        {
            // Counts reached tiers not yet claimed, using the claimed array's length. Length 1
            // counts tiers 2 and 3, length 2 counts tier 3, and length 3 counts nothing. Any other
            // length counts all reached tiers from scratch. A missing array yields 0 even when
            // tiers are reached.
            int daily = ME.user.QueryAttrib("daily_charge");
            LPCValue daily_charge_bonus = ME.user.Query("daily_charge_bonus");
            int num = 0;
            if (daily_charge_bonus != null && daily_charge_bonus.IsArray)
            {
                LPCArray daily_charge_bonus_array = daily_charge_bonus.AsArray;
                if (daily_charge_bonus_array.Count == 1)
                {
                    if (daily - 300 >= 0)
                    {
                        num = 2;
                    }
                    else if (daily - 200 >= 0)
                    {
                        num = 1;
                    }
                }
                else if (daily_charge_bonus_array.Count == 2)
                {
                    if (daily - 300 >= 0)
                    {
                        num = 1;
                    }
                }
                else if (daily_charge_bonus_array.Count != 3)
                {
                    if (daily >= 300)
                    {
                        num = 3;
                    }
                    else if (daily >= 200)
                    {
                        num = 2;
                    }
                    else if (daily >= 10)
                    {
                        num = 1;
                    }
                }
            }
            return num;
        }

        /// <summary>
        /// 获取双旦充值活动的开始时间
        /// </summary>
        public static int GetRebateActivityStartTime()
        {
            return RebateActivityStartTime;
        }

        /// <summary>
        /// 获取双旦充值活动的结束时间
        /// </summary>
        public static int GetRebateActivityEndTime()
        {
            return RebateActivityEndTime;
        }

        /// <summary>
        /// False until server time reaches the rebate end time. After that it is true while
        /// "takeout" is missing or 0, provided the data is a non-empty mapping.
        /// </summary>
        public static bool GetRebateActivityCanBonus()
        {
            if(rebateData == null || !rebateData.IsMapping || rebateData.AsMapping.Count == 0)
            {
                return false;
            }
            if(Communicate.ServerTime >= GetRebateActivityEndTime())
            {
                return !rebateData.AsMapping.ContainsKey("takeout") || rebateData.AsMapping["takeout"].AsInt == 0;
            }
            return false;
        }

        /// <summary>
        /// Null data counts as claimed and returns true. A present mapping counts as claimed only
        /// when "takeout" is nonzero.
        /// </summary>
        public static bool GetRebateActivityBonus()
        {
            if(rebateData == null)
            {
                return true;
            }
            return rebateData.AsMapping.ContainsKey("takeout") && rebateData.AsMapping["takeout"].AsInt != 0;
        }

        public static void SetRechargeReward(LPCValue msg)
        {
            rechargeReward = msg;
        }

        /// <summary>
        /// 获取终极充值还可以抽取的次数.
        /// </summary>
        public static int GetRechargeRewardTimes()
        {
            // Returns 0 when no end time is set or RechargeReward.isInTime is false. Otherwise it
            // returns three draws minus the entries in "resist_record"; one entry leaves 2.
            if(rechargeRewardEndTime == 0 || !RechargeReward.isInTime)
            {
                return 0;
            }
            if(rechargeReward == null || rechargeReward.AsMapping["resist_record"] == null)
            {
                return 3;
            }
            return 3 - rechargeReward.AsMapping["resist_record"].AsArray.Count;
        }

        /// <summary>
        /// 获取终极充值. 活动中 就能领取奖励.
        /// </summary>
        public static LPCValue GetRechargeReward()
        {
            if(rechargeReward == null ||  !rechargeReward.IsMapping)
            {
                return null;
            }
            return rechargeReward;
        }

        /// <summary>
        /// 返回充值类型 -1 没有充值 0钻石 1元宝
        /// </summary>
        public static int GetRechargeRewardType()
        {
            // Calls GetRechargeReward up to three times; each call returns the same static value,
            // so the checks and the final read agree.
            if(GetRechargeReward() == null || !GetRechargeReward().AsMapping.ContainsKey("type"))
            {
                return -1;
            }
            return GetRechargeReward().AsMapping["type"].AsInt;
        }

        /// <summary>
        /// 可以领取
        /// </summary>
        public static bool GetRechargeRewardCanBonus()
        {
            return ME.user.QueryAttrib("gem_return_num") > 0;
        }

        /// <summary>
        /// 深渊广播(对某层)
        /// </summary>
        /// <returns></returns>
        public static bool IsGetAbyssFirstKillBonus(int step)
        {
            // Scans the user's claimed list for an element equal to step; any non-array value
            // counts as nothing claimed.
            LPCValue data = ME.user.Query("abyss_firstkill_bonus");
            if (data == null || !data.IsArray)
            {
                return false;
            }

            foreach (var stepCfg in data.AsArray.Values)
            {
                if (stepCfg.AsInt == step)
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// 判断这一关是不是我破的
        /// </summary>
        /// <returns></returns>
        public static bool CanGetAbyssFirstKillBonus(int step)
        {
            // True only when the first-kill entry for this step has at least two elements, its
            // step matches, and its rid equals the current player's. A step of 0 or below is
            // rejected before the lookup result is used.
            LPCValue stepInfo = GetAbyssFirstKillInfoByStep(step);
            if (step <= 0 || stepInfo == null || !stepInfo.IsArray || stepInfo.AsArray.Count < 2)
            {
                return false;
            }
            if (stepInfo.AsArray[0].AsInt == step && stepInfo.AsArray[1].AsString == ME.GetRid())
            {
                return true;
            }

            return false;
        }
        /// <summary>
        /// 返回某层的very first kill 窗口数据 可能为空.
        /// LPCValue lv = ([step, rid,name, {card1: {icon, name}, card2: {icon, name}, equip_list: 对应的eids }])
        /// </summary>
        /// <returns></returns>
        public static LPCValue GetAbyssFirstKillInfoByStep(int step)
        {
            // Returns the first entry whose element 0 equals step. Non-array entries are skipped,
            // and null means no entry or no data.
            if (abyssFirstKillInfo == null || !abyssFirstKillInfo.IsArray)
            {
                return null;
            }
     
            foreach (var data in abyssFirstKillInfo.AsArray.Values)
            {
                if (data != null && data.IsArray && data.AsArray[0].AsInt == step)
                {
                    return data;
                }
            }
            return null;
        }
        /// <summary>
        /// 有多少个红点. 算上首席。杀
        /// </summary>
        /// <returns></returns>
        public static int GetMyAbyssBonusNum()
        {
            // Counts first-kill entries that carry the player's own rid and whose step is not yet
            // in the claimed list from IsGetAbyssFirstKillBonus.
            if (abyssFirstKillInfo == null || !abyssFirstKillInfo.IsArray)
            {
                return 0;
            }
            int num = 0;
            foreach (var data in abyssFirstKillInfo.AsArray.Values)
            {
                if (data == null || !data.IsArray || data.AsArray.Count < 2)
                {
                    continue;
                }
                int step = data.AsArray[0].AsInt;
                // Entries shorter than two elements were skipped above, so the rid is read only
                // when it exists.
                if (data.AsArray[1].AsString == ME.GetRid() && !IsGetAbyssFirstKillBonus(step)) // 没有领取奖励
                {
                    num++;
                }
            }
            return num;
        }
        #region 时间投资计划算法
        /// <summary>
        /// The tier count is the number of keys in the gem_investment mapping, so it does not show
        /// which of "cu", "ag" or "au" was bought.
        /// </summary>
        public static int GetGemInvestStep()
        {
            LPCValue active = ME.user.Query("gem_investment");
            if (active == null || !active.IsMapping || active.AsMapping.Count < 1)
            {
                return 0;
            }
            return active.AsMapping.Count;
        }
        /// <summary>
        /// 返回天数差. get 和step 都是当天0点开始的秒数
        /// 判断时注意负值
        /// </summary>
        public static int GetTime(int step, int get)
        {
            // Both stamps are shifted back 5 hours and then divided by 86400, so day numbers roll
            // over at 05:00. For example, a step of 10 days plus 06:00 and a get of 11 days plus
            // 04:00 both map to day 10, giving 0. Integer division truncates toward zero, so a
            // stamp of 0 maps to day 0.
            get = (get - 5 * 3600) / (24 * 3600);
            step = (step - 5 * 3600) / (24 * 3600);
            return get - step;
        }

        /// <summary>
        /// 可领天数
        /// </summary>
        public static int GetGemTime(int step)
        {
            // Entry layout as read here: [0] is a nonzero active flag, [1] the start time, and [5]
            // the time from which daily claims count. The result is 0 for inactive tiers or once
            // 29 days are already counted, and 30 when the start time is 0.
            LPCValue info = GetInvestByStep(step);
            if (info == null || !info.IsArray || info.AsArray.Count < 2 || info.AsArray[0].AsInt == 0 || GetGemFromStart(step)>=29)
            {
                return 0;
            }
            // A start time of 0 short-circuits to 30 before any day arithmetic.
            if (info.AsArray[1].AsInt == 0)
            {
                return 30;
            }
            int canBonusStart = 0;
            if (info.AsArray.Count > 5)
            {
                canBonusStart = info.AsArray[5].AsInt;
            }
            // Caps the claimable days so counted plus claimable never exceeds 29. For example, 25
            // counted and 7 elapsed gives 32, so 4 is returned.
            if(GetGemFromStart(step)+GetTime(canBonusStart, Communicate.ServerTime)>29)
            {
                return 29 - GetGemFromStart(step);
            }
            return GetTime(canBonusStart, Communicate.ServerTime);
        }

        /// <summary>
        /// 解封声望可领天数
        /// </summary>
        public static int GetRepTime(int step)
        {
            // Mirrors GetGemTime for the reputation unlock, but reads its claim start from element
            // 6 and its counted days from GetRepFromStart.
            LPCValue info = GetInvestByStep(step);
            if (info == null || !info.IsArray || info.AsArray.Count < 2 || info.AsArray[0].AsInt == 0 || GetRepFromStart(step) >= 29)
            {
                return 0;
            }
            if (info.AsArray[1].AsInt == 0)
            {
                return 30;
            }
            int canBonusStart = 0;
            if (info.AsArray.Count > 6)
            {
                canBonusStart = info.AsArray[6].AsInt;
            }
            if (GetRepFromStart(step)+GetTime(canBonusStart, Communicate.ServerTime) > 29)
            {
                return 29 - GetRepFromStart(step);
            }
            return GetTime(canBonusStart, Communicate.ServerTime);
        }

        /// <summary>
        /// （若全部期数已领回，则不显示该红点）
        /// </summary>
        public static bool IsInvestFinished()
        {
            // Requires all three tiers, 0 to 2, to be finished. A tier never bought returns false
            // from the per-tier check, so the whole result is false.
            for (int step = 0; step < 3; ++step)
            {
                if (!IsInvestFinished(step))
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// 是否领完了所有的返利(根据天数返利的 + 终极返利)
        /// </summary>
        public static bool IsInvestFinished(int step) // 某档的
        {
            // Needs at least five elements and a nonzero [0]; shorter or inactive entries count as
            // not finished.
            LPCValue active = GetInvestByStep(step);
            if (active == null || !active.IsArray || active.AsArray.Count < 5 || active.AsArray[0].AsInt == 0)
            {
                return false;
            }

            // Finished means the daily rebate is fully taken ([2] equals 3) or the start time is
            // 0, and both the unlock flag [3] and the final flag [4] equal 1.
            return (active.AsArray[2].AsInt == 3 || active.AsArray[1].AsInt == 0) && active.AsArray[3].AsInt == 1 && active.AsArray[4].AsInt == 1;
        }
        /// <summary>
        /// True only if the given rebate index counts as taken in every one of the three tiers.
        /// </summary>
        public static bool IsGetInvestRebate(int index)
        {
            for (int i = 0; i < 3; ++i)
            {
                if (!IsGetInvestRebate(index, i))
                {
                    return false;
                }
            }
            return true;
        }
        /// <summary>
        /// 从投资开始起领了几x 档 按天返钱的 x 可以是0 1 2 3
        /// </summary>
        public static bool IsGetInvestRebate(int index, int step)
        {
            // Element [2] records rebate progress: 3 counts as every index taken, and any other
            // value matches only that exact index. For example, [1, t, 2] gives true for index 2
            // and false for index 1.
            LPCValue active = GetInvestByStep(step);
            if (active == null || !active.IsArray || active.AsArray.Count < 3 || !active.AsArray[0].IsInt || active.AsArray[0].AsInt == 0)
            {
                return false;
            }
            // The value 3 is checked first so that it also satisfies indexes 0, 1 and 2.
            if (active.AsArray[2].AsInt == 3)
            {
                return true;
            }
            return active.AsArray[2].AsInt == index;
        }
        /// <summary>
        /// True only when every tier has its unlock flag [3] set to 1.
        /// </summary>
        public static bool IsGetRabate()
        {
            for (int index = 0; index < 3; ++index)
            {
                if (!IsGetRabate(index))
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// 是否领取了按天x的解封
        /// 是否领取了声望解封 对step档次对应的解封
        /// </summary>
        /// <returns></returns>
        public static bool IsGetRabate(int step)
        {
            // Needs at least four elements and a nonzero active flag; the unlock claim is recorded
            // as [3] equal to 1.
            LPCValue active = GetInvestByStep(step);
            if (active == null || !active.IsArray || active.AsArray.Count < 4 || active.AsArray[0].AsInt == 0)
            {
                return false;
            }
            return active.AsArray[3].AsInt == 1;
        }

        /// <summary>
        /// True only when all three tiers have their final flag [4] set.
        /// </summary>
        public static bool IsGetFinalRebat()
        {
            for (int index = 0; index < 3; ++index)
            {
                if (!IsGetFinalRebat(index))
                {
                    return false;
                }
            }
            return true;
        }
        /// <summary>
        /// 是不是终极解封
        /// </summary>
        public static bool IsGetFinalRebat(int step)
        {
            // Needs at least five elements and a nonzero active flag; the final rebate counts as
            // claimed when [4] equals 1.
            LPCValue active = GetInvestByStep(step);
            if (active == null || !active.IsArray || active.AsArray.Count < 5 || active.AsArray[0].AsInt == 0)
            {
                return false;
            }
            return active.AsArray[4].AsInt == 1;
        }

        /// <summary>
        /// 解封结束时间
        /// lv = [idx,timestatrt......]
        /// </summary>
        private static LPCValue GetInvestByStep(int step)
        {
            // Tier 0, 1 and 2 map to the keys "cu", "ag" and "au". Any other step, missing key or
            // non-array value yields a new empty array.
            LPCValue active = ME.user.Query("gem_investment");
            LPCValue lv = LPCValueFactory.CreateArray();
            if (active != null && active.IsMapping && active.AsMapping.Count > 0)
            {
                if (step == 0 && active.AsMapping.ContainsKey("cu") && active.AsMapping["cu"].IsArray)
                {
                    lv = active.AsMapping["cu"];
                }
                else if (step == 1 && active.AsMapping.ContainsKey("ag") && active.AsMapping["ag"].IsArray)
                {
                    lv = active.AsMapping["ag"];
                }
                else if (step == 2 && active.AsMapping.ContainsKey("au") && active.AsMapping["au"].IsArray)
                {
                    lv = active.AsMapping["au"];
                }
            }
            // Never returns null, so callers' null checks are never the deciding case; their
            // length and [0] checks reject the empty array instead.
            return lv;
        }
        /// <summary>
        /// 开始从投资开始到现在过了多久
        /// </summary>
        public static int GetGemFromStart(int step)
        {
            // Counts 05:00-based days from the start time [1] to the claim-start time [5] using
            // GetTime. It returns 30 when the start time is 0 and 0 for inactive tiers.
            LPCValue info = GetInvestByStep(step);
            if (info == null || !info.IsArray || info.AsArray.Count < 2 || info.AsArray[0].AsInt == 0)
            {
                return 0;
            }
            if (info.AsArray[1].AsInt == 0)
            {
                return 30;
            }
            int start = info.AsArray[1].AsInt;
            int canBonusStart = 0;
            //canBonusStart为0 或者< start 则int投资天数等于天数
            if (info.AsArray.Count > 5)
            {
                canBonusStart = info.AsArray[5].AsInt;
            }

            // When [5] is missing, canBonusStart stays 0 and GetTime subtracts the start's day
            // number from day 0.
            return GetTime(start, canBonusStart); // 开始是索引期数的
        }
        /// <summary>
        /// 开始从投资开始到现在过了多久 解封的
        /// </summary>
        public static int GetRepFromStart(int step)
        {
            // Same computation as GetGemFromStart, but the end point comes from element [6], the
            // reputation claim start.
            LPCValue info = GetInvestByStep(step);
            if (info == null || !info.IsArray || info.AsArray.Count < 2 || info.AsArray[0].AsInt == 0)
            {
                return 0;
            }
            if (info.AsArray[1].AsInt == 0)
            {
                return 30;
            }
            int start = info.AsArray[1].AsInt;
            int canBonusStart = 0;
            //canBonusStart为0 或者< start 则int投资天数等于天数
            if (info.AsArray.Count > 6)
            {
                canBonusStart = info.AsArray[6].AsInt;
            }
            return GetTime(start, canBonusStart);
        }
        /// <summary>
        /// 投资开始到现在的天数
        /// index=0 代表服务器发Balance周期
        /// </summary>
        public static int GetGemInvestDays(int index, int step)
        {
            // Whole days from the tier's start, aligned to 05:00, until now. It returns 0 for
            // inactive tiers and 30 when the start time is 0.
            LPCValue info = GetInvestByStep(step);
            if (info == null || !info.IsArray || info.AsArray.Count < 2 || info.AsArray[0].AsInt == 0)
            {
                return 0;
            }
            if (info.AsArray[1].AsInt == 0)
            {
                return 30;
            }

            int start = info.AsArray[1].AsInt;
            DateTime currentStart = GameUtil.GetServerTime(start);
            // A start before 05:00 belongs to the previous day's period. For example, 03:00 on day
            // D aligns to 05:00 on day D-1.
            if (currentStart.Hour < 5)//计算整点以前money,gem消费.
            {
                currentStart = currentStart.AddDays(-1);
            }
            // Building a new DateTime drops the minutes and seconds, so every start in the same
            // period aligns to the same instant.
            currentStart = new DateTime(currentStart.Year, currentStart.Month, currentStart.Day, 5, 0, 0);
            DateTime currentEnd = GameUtil.GetServerTime(Communicate.ServerTime);
            TimeSpan ts = currentEnd - currentStart;
            // Continuing the example, now at 06:00 on day D+2 gives a span of 3 days 1 hour, so
            // Days is 3. If index is positive and [2] is 3 or equals index, the result becomes 4.
            if (index > 0)
            {
                if (info.AsArray[2].AsInt == 3 || info.AsArray[2].AsInt == index)//已领取，则返回后端荣誉值累积天数
                {
                    return ts.Days + 1;
                }
            }

            return ts.Days;
        }

        /// <summary>
        /// Tier n counts as invested when the mapping holds at least n + 1 keys. It compares the
        /// key count, not which tier keys are present.
        /// </summary>
        public static bool IsCurStepInvested(int step)
        {
            return GetGemInvestStep() >= (step + 1);
        }
        #endregion

        /// <summary>
        /// Walks every billing row in the L.ActivityM_1 group and returns true as soon as one row's
        /// flag bit is set in billing_bonus.
        /// </summary>
        public static bool GetMediaCardBonus()
        {
            int billing_bonus = ME.user.QueryAttrib("billing_bonus");
            IRow[] billings = GameConfig_billing.instance.FindAllByKey("group", L.ActivityM_1);
            if (billings == null)
            {
                return false;
            }
            foreach (IRow billing in billings)
            {
                int flag = billing.Query<int>("flag");
                // The flag is a bit position: flag 3 tests mask 8.
                if ((billing_bonus & (1 << flag)) > 0)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Returns the first array entry whose element 0 equals step, or null when the data is not
        /// an array or no entry matches.
        /// </summary>
        public static LPCValue GetHumanInvadeDataByStep(int step)
        {
            if(humanInvadeData == null || !humanInvadeData.IsArray)
            {
                return null;
            }
            foreach(var data in humanInvadeData.AsArray.Values)
            {
                if(data != null && data.IsArray && data.AsArray[0].AsInt == step)
                {
                    return data;
                }
            }
            return null;
        }

        /// <summary>
        /// 获取入侵活动还可以参与的次数.
        /// </summary>
        public static int GetHumanInvadeRemindTimes()
        {
            // Same pattern as GetRechargeRewardTimes: 0 outside the HumanInvade.isInTime window, 3
            // with no record, otherwise 3 minus the recorded attempts.
            if(humanInvadeEndTime == 0 || !HumanInvade.isInTime)
            {
                return 0;
            }
            if(humanInvadeData == null || humanInvadeData.AsMapping["resist_record"] == null)
            {
                return 3;
            }
            return 3 - humanInvadeData.AsMapping["resist_record"].AsArray.Count;
        }

        /// <summary>
        /// True when stepId appears anywhere in the "resist_record" array; missing data or an empty
        /// record gives false.
        /// </summary>
        public static bool IsTodayBeSkill(int stepId)
        {
            if(humanInvadeData != null && humanInvadeData.AsMapping["resist_record"] != null)
            {
                LPCArray array = humanInvadeData.AsMapping["resist_record"].AsArray;
                if(array.Count > 0)
                {
                    for (int i = 0; i < array.Count; i++)
                    {
                        int step = array[i].AsInt;
                        if(step == stepId)
                        {
                            return true;
                        }
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Presence of "resist_record" alone counts as joined today, even if the array is empty.
        /// </summary>
        public static bool IsTodayJoin()
        {
            if(humanInvadeData != null && humanInvadeData.AsMapping["resist_record"] != null)
            {
                return true;
            }
            return false;
        }

        #region 进入其他活动
        /// <summary>
        /// 更新活动运营时间信息
        /// es :("bank_active"  ,  {"start_time" : c_bank_start_time,"end_time" : c_bank_end_time}),
        /// 其他服的状态通过另外的接口返回
        /// </summary>
        /// <param name="name"></param>
        /// <param name="time"></param>
        public static void UpdateCountTime(string name, int time)
        {
            // Overwrites an existing name, so only the latest time per activity is kept.
            if (ActivityCountTime.ContainsKey(name))
            {
                ActivityCountTime[name] = time;
            }
            else
            {
                ActivityCountTime.Add(name, time);
            }
        }

        /// <summary>
        /// Returns 0 for unknown names, which callers cannot tell apart from a stored time of 0.
        /// </summary>
        public static int GetCountTime(string name)
        {
            if (ActivityCountTime.ContainsKey(name))
            {
                return ActivityCountTime[name];
            }
            return 0;
        }
        #endregion

        #region 七天任务和签到
        /// <summary>
        /// 判断是否可以发放第X天的奖励
        /// </summary>
        /// <returns><c>true</c>, if morrow reward was enabled, <c>false</c> otherwise.</returns>

        public static bool EnableMorrowReward(int curTimes)
        {
            // "times" is the number of days already claimed and "time" the last claim stamp. Day
            // curTimes is claimable only when it is exactly times + 1 and the last claim falls
            // before the current 05:00 period.
            LPCValue MorrowReward = ME.user.Query("login_bonus");
            if (MorrowReward == null || !MorrowReward.IsMapping || MorrowReward.AsMapping["times"] == null)
            {
                return false;
            }       
            int FinishTimes = MorrowReward.AsMapping["times"].AsInt;
            if (MorrowReward.AsMapping["time"] != null)
            {
                int LogTime=MorrowReward.AsMapping["time"].AsInt;
                // Before today's 05:00 the current period began at yesterday's 05:00, so the claim
                // must predate that. From 05:00 on, it must predate today's 05:00. For example,
                // times 3, now 10:00 and a claim yesterday at 20:00 enable day 4 only.
                if (((Communicate.ServerTime < GameUtil.GetTodayTime(5)) && (LogTime < GameUtil.GetYestodayTime(5))) || ((Communicate.ServerTime >= GameUtil.GetTodayTime(5)) && (LogTime < GameUtil.GetTodayTime(5))))//判断最近领取的时间是否小于当天5点
                {
                    if (curTimes == FinishTimes + 1)
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// 第一天为1，第二天为2，以此类推，判断是否领取
        /// </summary>
        /// <returns><c>true</c>, if get morrow reward was ised, <c>false</c> otherwise.</returns>

        public static bool IsGetMorrowReward(int curTimes)
        {
            // Days are 1-based, so day n counts as claimed when n is at most the recorded "times".
            LPCValue MorrowReward = ME.user.Query("login_bonus");
            if (MorrowReward != null && MorrowReward.IsMapping && MorrowReward.AsMapping["times"]!=null)
            {
                int FinishTimes = MorrowReward.AsMapping["times"].AsInt;
                if (curTimes <= FinishTimes)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// MorrowFinishTimes函数，返回帐号史上终极签到天数
        /// </summary>
        /// <returns>The finish times.</returns>
        public static int MorrowFinishTimes()
        {
            LPCValue MorrowReward = ME.user.Query("login_bonus");
            if (MorrowReward != null && MorrowReward.IsMapping && MorrowReward.AsMapping["times"] != null)
            {

                return MorrowReward.AsMapping["times"].AsInt;
            }
            return 0;
        }

        /// <summary>
        /// 是否存在可以领取的终极签到
        /// </summary>
        /// <returns><c>true</c>, if morrow reward was haved, <c>false</c> otherwise.</returns>
        public static bool HaveMorrowReward()
        {
            // Checks days 1 through MorrowRewardMaxTimes; since EnableMorrowReward accepts only
            // times + 1, at most one day can match.
            for (int index = 0; index < MorrowRewardMaxTimes; ++index)
            {
                if (EnableMorrowReward(index+1))
                {
                    return true;
                }
            }
            return false;
        }

        public static bool IsMorrowRewardFinish()
        {
            // Uses exact equality, so a recorded count above MorrowRewardMaxTimes is not reported
            // as finished.
            return MorrowFinishTimes() == MorrowRewardMaxTimes;
        }

        public static bool IsTheTaskFinish(int id)
        {
            // "seven_days_task_data" is an int bit mask; task id n is finished when bit n - 1 is
            // set, so id 1 tests mask 1.
            LPCValue taskData = ME.user.Query("seven_days_task_data");

            if (taskData == null)
            {
                return false;
            }

            int finishTasks = taskData.AsInt;
            int task = finishTasks & (1 << (id - 1));
            if (task > 0)
            {
                return true;
            }

            return false;
        }

        public static bool IsTheDayTaskFinish(int dayNum)
        {
            // For a negative dayNum, task ids 1 to 4 must all be finished first. Execution then
            // falls through to the same config scan, looking for day dayNum + 1.
            if (dayNum < 0)
            {
                for (int i = 1; i < 5; i++)
                {
                    if (!IsTheTaskFinish(i))
                    {
                        return false;
                    }
                }
            }
            // dayNum is 0-based while the config "day" column is 1-based. Every task row for that
            // day must be finished, and a day with no rows returns true.
            foreach (var row in GameConfig_seven_days_task.instance.Values)
            {
                if (row.Query<int>("day") == dayNum + 1)
                {
                    if (!IsTheTaskFinish(row.Query<int>("id")))
                    {
                        return false;
                    }
                }
            }
            return true;
        }

        /// <summary>
        /// Gates specific task ids: 2 and 3 by newbie progress, 5, 7 and 8 by level 20, 10 by
        /// AbyssM.Enable, and 11 by AbyssM being enabled with MaxStep above 1. Every other id is
        /// active.
        /// </summary>
        public static bool IsTheTaskActive(int id)
        {
            // 深渊大乱斗
            if (id == 2
                && NewBie.Step < 1410)
            {
                return false;
            }
            // 全新的探索
            if (id == 3
                && NewBie.Step < 1210)
            {
                return false;
            }
            // 有家族1
            if (id == 5
                && ME.user.QueryAttrib("level") < 20)
            {
                return false;
            }
            // 有家族2
            if ((id == 7 || id == 8)
                && ME.user.QueryAttrib("level") < 20)
            {
                return false;
            }

            // Id 11 below adds a MaxStep condition on top of the same AbyssM.Enable check.
            if (id == 10) //幸运龙卡任务
            {
                if (!AbyssM.Enable)
                {
                    return false;
                }
            }

            if (id == 11) //宿命魔卡本周期胜利x次
            {
                if (!AbyssM.Enable || AbyssM.MaxStep <= 1)
                {
                    return false;
                }
            }


            return true;
        }

        /// <summary>
        ///  判断第X天的礼包是否领取过.
        /// </summary>
        public static bool HasGetSevenDaysBounus(int dayNum)
        {
            // "bonus_day" stores 1-based days while dayNum is 0-based, hence dayNum + 1 in the
            // comparison.
            LPCValue bonusData = ME.user.Query("seven_days_bonus_data");

            if (bonusData != null && bonusData.IsMapping && bonusData.AsMapping.ContainsKey("bonus_day"))
            {
                LPCArray bonusDayArr = bonusData.AsMapping["bonus_day"].AsArray;

                for (int i = 0; i < bonusDayArr.Count; i++)
                {
                    if (bonusDayArr[i].AsInt == dayNum+1)
                    {
                        return true;
                    }
                }

            }
            return false;
        }

        /// <summary>
        /// 返回当前是第几天(从0开始).
        /// </summary>
        public static int GetSevenDaysStatus()
        {
            // Converts the server's 1-based "day" to a 0-based index. Missing data also gives 0,
            // the same as day 1.
            LPCValue bonusData = ME.user.Query("seven_days_bonus_data");
            if (bonusData == null || !bonusData.IsMapping || !bonusData.AsMapping.ContainsKey("day"))
            {
                return 0;
            }
            int day = bonusData.AsMapping["day"].AsInt;
            return day - 1;
        }

        /// <summary>
        /// 传入第几天索引返回此天是否已开放
        /// </summary>
        public static bool EnableShowDay(int dayNum)
        {
            // A 0-based dayNum is open when it is at most the current 0-based day. Without a "day"
            // key, every day is closed.
            LPCValue bonusData = ME.user.Query("seven_days_bonus_data");
            int day = 0;
            if (!bonusData.IsUndefined && bonusData.IsMapping && bonusData.AsMapping.ContainsKey("day"))
            {
                day = bonusData.AsMapping["day"].AsInt - 1;
                if (dayNum <= day)
                {
                    return true;
                }
            }
            return false;    
        }

        /// <summary>
        /// 判断是不是全部都领完了.
        /// </summary>
        public static bool IsSevenDaysTaskFinish()
        {
            // The loop does not stop early; the result is true only when all seven days, 0 to 6,
            // appear in "bonus_day".
            bool isFinish = true;
            for (int i = 0; i < MAX_DAY_NUM; i++)
            {
                if (!HasGetSevenDaysBounus(i))
                {
                    isFinish = false;
                }
            }
            return isFinish;
        }

        /// <summary>
        /// 返回当前dark transfer 装备的 id
        /// </summary>
        /// <returns>The dark equip class.</returns>
        /// <param name="id">Identifier.</param>
        public static int GetDarkEquipClassID(int id)
        {
            // Returns the template's class_id, or 0 when no row has that id.
            IRow eRow = GameConfig_equip_rare_template.instance.FindByKey("id", id);
            if (eRow != null)
            {
                return eRow.Query<int>("class_id");
            }
            return 0;
        }

        /// <summary>
        /// 返回当前suit装备的 id
        /// </summary>
        /// <returns>The suit equip class.</returns>
        /// <param name="id">Identifier.</param>
        public static int GetSuitEquipClassID(int id, int step)
        {
            // Linear scan for the first row matching both id and step; 0 is returned when no row
            // matches or the table instance is null.
            if (GameConfig_suit_sub_parts.instance != null)
            {
                foreach (IRow row in GameConfig_suit_sub_parts.instance.Values)
                {
                    if (row.Query<int>("id") == id && row.Query<int>("step") == step)
                    {
                        return row.Query<int>("class_id");
                    }
                }
            }
            return 0;
        }
        #endregion

        #region 客户端照着服务器搞  用于本地显示
        /// <summary>
        /// 获取新服公告
        /// </summary>
        public static string GetTempAnnouncement()
        {
            // Reads Announcement.txt from StreamingAssetsPath. Init treats any non-empty text as a
            // reason to load the announcement panel.
            string url = FileUtil2.StreamingAssetsPath + "/Announcement.txt";
            return FileUtil2.ReadFile(url);
        }
        #endregion

        #region 狼主坐骑
        // 计算狼主坐骑任务的状态. 返回, 作为索引.
        public static LordPetStatus curLordPetStatus
        {
            // Combines the stage from GetLordPetStep with instance completion for the stage's
            // round. Stages 1 to 3 also require owning bulkathosEquipID[stage]. For example, stage
            // 2 with "5-3" cleared but that equipment missing gives S6.
            get
            {
                int step = GetLordPetStep();
                switch (step)
                {
                    // Stage 4 checks only the "5-7" instance and no equipment.
                    case 4:
                        if (IsLordPetInsFinish("5-7"))
                        {
                            return LordPetStatus.S11;
                        }
                        else
                        {
                            return LordPetStatus.S10;
                        }
                    case 3:
                        if (IsLordPetInsFinish("5-5")
                            && EquipM.HasOwnEquip(BaggageM.bulkathosEquipID[3]))
                        {
                            return LordPetStatus.S9;
                        }
                        else
                        {
                            return LordPetStatus.S8;
                        }
                    case 2:
                        if (IsLordPetInsFinish("5-3")
                            && EquipM.HasOwnEquip(BaggageM.bulkathosEquipID[2]))
                        {
                            return LordPetStatus.S7;
                        }
                        else
                        {
                            return LordPetStatus.S6;
                        }
                    case 1:
                        if (IsLordPetInsFinish("5-1")
                            && EquipM.HasOwnEquip(BaggageM.bulkathosEquipID[1]))
                        {
                            return LordPetStatus.S5;
                        }
                        else
                        {
                            return LordPetStatus.S4;
                        }
                    // Stage 0 splits a cleared "4-7" by VIP spending: any positive
                    // VipM.GetUserVipCost gives S3, otherwise S2.
                    case 0:
                        if (IsLordPetInsFinish("4-7"))
                        {
                            long gemnums = VipM.GetUserVipCost(); 
                            if (gemnums > 0)
                            {
                                return LordPetStatus.S3;
                            }
                            else
                            {
                                return LordPetStatus.S2;
                            }
                        }
                        else
                        {
                            return LordPetStatus.S1;
                        }
                    default:
                        return LordPetStatus.None;
                }
            }
        }

        // 获取阶段.
        public static int GetLordPetStep()
        {
            // Reads task_pet.bulkathos.step and returns -1 when any level is missing or has the
            // wrong type.
            LPCValue data = ME.user.Query("task_pet");
            if (data == null || !data.IsMapping || data.AsMapping["bulkathos"] == null
                || !data.AsMapping["bulkathos"].IsMapping || data.AsMapping["bulkathos"].AsMapping["step"] == null)
            {
                return -1;
            }
            int step = data.AsMapping["bulkathos"].AsMapping["step"].AsInt;
            return step;
        }

        // 副本是否通关出币
        public static bool IsLordPetInsFinish(string roundName)
        {
            // roundName must be one of the instanceCns keys "4-7", "5-1", "5-3", "5-5" or "5-7",
            // because the dictionary is indexed directly.
            return InstanceM.IsInstanceFinished(instanceCns[roundName]);
        }
        #endregion

        #region 圣诞快乐和元旦欢欣
        public static string GetFestName(bool withSuf)
        {
            // Only NationalDay, ChristmasDay, LabourDay, SpringDay and Anniversary have names;
            // every other festival type yields an empty string.
            string resultName = string.Empty;
            if (curFestivalType == FestivalType.NationalDay)
            {
                resultName = "national_day";
            }
            else if (curFestivalType == FestivalType.ChristmasDay)
            {
                resultName = "christmas";
            }
            else if (curFestivalType == FestivalType.LabourDay)
            {
                resultName = "labour_day";
            }
            else if (curFestivalType == FestivalType.SpringDay)
            {
                resultName = "spring";
            }
            else if (curFestivalType == FestivalType.Anniversary)
            {
                resultName = "anniversary";
            }

            // The suffix is added only to a non-empty name. For example, ChristmasDay with withSuf
            // gives "christmas@common_instance", while None stays empty.
            if (!String.IsNullOrEmpty(resultName) && withSuf)
            {
                resultName += "@common_instance";
            }
            return resultName;
        }

        public static string GetFestChipName()
        {
            // Looks up the ios_activity row by the suffixed festival name and returns its chip
            // name, or an empty string when there is no row.
            IRow activityIosRow = GameConfig_ios_activity.instance.FindByKey("activity_name", GetFestName(true));
            if (activityIosRow != null)
            {
                return activityIosRow.Query<string>("chip_name");
            }
            return string.Empty;
        }

        public static string GetFestChipIcon()
        {
            IRow activityIosRow = GameConfig_ios_activity.instance.FindByKey("activity_name", GetFestName(true));
            if (activityIosRow != null)
            {
                return activityIosRow.Query<string>("chip_icon");
            }
            return string.Empty;
        }
        #endregion

        #region 公会等级排名活动
        public static bool CanGetLevelRankBonus()
        {
            // The server marks a pending rank reward by storing a positive int id under
            // "level_rank_bonus".
            LPCValue tempData = ME.user.Query("level_rank_bonus");
            return (tempData != null && tempData.IsInt && tempData.AsInt > 0);
        }

        // 返回领取的奖励id
        public static int GetLevelRankBonusID()
        {
            // A stored server id takes priority. Without one, the id is derived from
            // levelRankRank.
            if (CanGetLevelRankBonus())
            {
                return ME.user.Query<int>("level_rank_bonus");
            }
            else
            {
                // Bands are: rank 1 gives 1, 2–10 give 2, 11–20 give 3, 21–50 give 4, 51–100 give
                // 5. Rank 0, negative ranks or ranks above 100 give -1; for example, rank 15 gives
                // 3.
                if ((GetLevelRank() <= 100) && GetLevelRank() > 0)
                {
                    int lastLevelRankRank = GetLevelRank();
                    if (lastLevelRankRank == 1)
                    {
                        return 1;
                    }
                    else if (lastLevelRankRank <= 10)
                    {
                        return 2;
                    }
                    else if (lastLevelRankRank <= 20)
                    {
                        return 3;
                    }
                    else if (lastLevelRankRank <= 50)
                    {
                        return 4;
                    }
                    else if (lastLevelRankRank <= 100)
                    {
                        return 5;
                    }
                }
            }
            return -1;
        }

        public static int GetLevelRank()
        {
            return levelRankRank;
        }
        #endregion

        #region 战功排名和奖励
        public static bool CanGetWarFameBonus()
        {
            LPCValue tempData = ME.user.Query("ladder_rank_bonus");
            return (tempData != null && tempData.IsInt && tempData.AsInt > 0);
        }

        // 返回领取的奖励id
        public static int GetWarFameBonusID()
        {
            // Same priority and rank bands as GetLevelRankBonusID, using "ladder_rank_bonus" and
            // warfameRank.
            if (CanGetWarFameBonus())
            {
                return ME.user.Query<int>("ladder_rank_bonus");
            }
            else
            {
                if ((GetWarFameRank() <= 100) && GetWarFameRank() > 0)
                {
                    int curWarFame = GetWarFameRank();
                    if (curWarFame == 1)
                    {
                        return 1;
                    }
                    else if (curWarFame <= 10)
                    {
                        return 2;
                    }
                    else if (curWarFame <= 20)
                    {
                        return 3;
                    }
                    else if (curWarFame <= 50)
                    {
                        return 4;
                    }
                    else if (curWarFame <= 100)
                    {
                        return 5;
                    }
                }
            }
            return -1;
        }

        public static int GetWarFameRank()
        {
            return warfameRank;
        }
        #endregion

        /// <summary>
        /// 活动剩余时间的显示文本
        /// </summary>
        public static string GetActivityTimeStr(TimeSpan ts)
        {
            // Picks the largest non-zero unit. One day or more shows days and hours, one hour or
            // more shows hours and minutes, and five minutes or more shows minutes. Anything
            // shorter, including negative spans, uses the fixed text.
            if (ts.Days >= 1)
            {
                return String.Format(L.ActivityPanel_1, ts.Days, ts.Hours);
            }
            if (ts.Hours >= 1)
            {
                return String.Format(L.ActivityPanel_2, ts.Hours, ts.Minutes);
            }
            if (ts.Minutes >= 5)
            {
                return String.Format(L.ActivityPanel_3, ts.Minutes);
            }
            return L.ActivityPanel_4;
        }

        #region 终极商城
        public static int GetCreditActivityStartTime(string activityName)
        {
            // Returns 0 when the activity or an int "start_time" is missing.
            if(creditRewardInfo != null && creditRewardInfo.IsMapping && creditRewardInfo.AsMapping.ContainsKey(activityName)
                && creditRewardInfo.AsMapping[activityName].AsMapping.ContainsKey("start_time") && creditRewardInfo.AsMapping[activityName].AsMapping["start_time"].IsInt)
            {
                return creditRewardInfo.AsMapping[activityName].AsMapping["start_time"].AsInt;
            }
            else
            {
                return 0;
            }
        }

        public static int GetCreditActivityEndTime(string activityName)
        {
            if (creditRewardInfo != null && creditRewardInfo.IsMapping && creditRewardInfo.AsMapping.ContainsKey(activityName)
                && creditRewardInfo.AsMapping[activityName].AsMapping.ContainsKey("end_time") && creditRewardInfo.AsMapping[activityName].AsMapping["end_time"].IsInt)
            {
                return creditRewardInfo.AsMapping[activityName].AsMapping["end_time"].AsInt;
            }
            else
            {
                return 0;
            }
        }

        /// <summary>
        /// Open strictly between start and end, or whenever the end time is 0 or below. An unknown
        /// name gets end 0 from GetCreditActivityEndTime, so it also counts as open once
        /// creditRewardInfo is a mapping.
        /// </summary>
        public static bool IsCreditActivityEnable(string activityName)
        {
            if (creditRewardInfo != null && creditRewardInfo.IsMapping)
            {
                if ((GetCreditActivityStartTime(activityName) < Communicate.ServerTime && GetCreditActivityEndTime(activityName) > Communicate.ServerTime) ||
                     GetCreditActivityEndTime(activityName) <= 0) //0表示无限时活动
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// True if any activity name in creditRewardInfo passes the per-name window check.
        /// </summary>
        public static bool IsCreditActivityEnable()
        {
            if (creditRewardInfo != null && creditRewardInfo.IsMapping)
            {
                foreach(string key in creditRewardInfo.AsMapping.Keys)
                {
                    if(IsCreditActivityEnable(key))
                    {
                        return true;
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// True when the packet's "cnt" is positive; a missing "cnt" gives false.
        /// </summary>
        public static bool CheckPacketReward(LPCValue data)
        {
            if (data.AsMapping.ContainsKey("cnt") && data.AsMapping["cnt"].AsInt > 0)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// 总可领取红点个数
        /// </summary>
        /// <returns></returns>
        public static int GetCreditRewardCount()
        {
            // Sums claimable counts stored under the int keys 1 through 6; any other key is
            // ignored.
            LPCValue data = ME.user.Query("user_shop_point_bonus");
            if (data != null && data.IsMapping)
            {
                int count = 0; //所有礼包可领取数量
                if (data.AsMapping.ContainsKey(1))
                {
                    count += data.AsMapping[1].AsInt;
                }
                if (data.AsMapping.ContainsKey(2))
                {
                    count += data.AsMapping[2].AsInt;
                }
                if (data.AsMapping.ContainsKey(3))
                {
                    count += data.AsMapping[3].AsInt;
                }
                if (data.AsMapping.ContainsKey(4))
                {
                    count += data.AsMapping[4].AsInt;
                }
                if (data.AsMapping.ContainsKey(5))
                {
                    count += data.AsMapping[5].AsInt;
                }
                if (data.AsMapping.ContainsKey(6))
                {
                    count += data.AsMapping[6].AsInt;
                }
                return count;
            }

            return 0;
        }

        public static bool IsTop3()
        {
            if (GetRank() > 0)
            {
                return true;
            }
            return false;
        }

        public static int GetRank()
        {
            // The local rankRewardInfo hides the static field of the same name and holds
            // creditRewardRank. The first three entries are compared with the player's rid, and a
            // match returns its position from 1 to 3, otherwise 0.
            LPCValue rankRewardInfo = creditRewardRank;
            if(rankRewardInfo != null && rankRewardInfo.IsArray)
            {
                if(creditRewardRank.AsArray.Count > 0 && creditRewardRank.AsArray[0] != null && creditRewardRank.AsArray[0].IsMapping)
                {
                    string rank1Rid = creditRewardRank.AsArray[0].AsMapping["user_rid"].AsString;
                    if(rank1Rid == ME.user.GetRid())
                    {
                        return 1;
                    }
                }
                if (creditRewardRank.AsArray.Count > 1 && creditRewardRank.AsArray[1] != null && creditRewardRank.AsArray[1].IsMapping)
                {
                    string rank2Rid = creditRewardRank.AsArray[1].AsMapping["user_rid"].AsString;
                    if (rank2Rid == ME.user.GetRid())
                    {
                        return 2;
                    }
                }
                if (creditRewardRank.AsArray.Count > 2 && creditRewardRank.AsArray[2] != null && creditRewardRank.AsArray[2].IsMapping)
                {
                    string rank3Rid = creditRewardRank.AsArray[2].AsMapping["user_rid"].AsString;
                    if (rank3Rid == ME.user.GetRid())
                    {
                        return 3;
                    }
                }
            }
            return 0;
        }

        public static int GetCredit()
        {
            if (ME.user.Query("user_shop_point") != null)
            {
                return ME.user.Query("user_shop_point").AsInt;
            }
            return 0;
        }

        #endregion
        #region 周返点活动
        /// <summary>
        /// 试周返点礼包是否达到价格还没领取
        /// </summary>
        public static bool CheckWeekRebateDone(int pid, int needDiamons)
        {
            // True only when the week's total reaches the package price and that package's packed
            // state is still 0.
            if (GetWeekRebateDiamonds() >= needDiamons)
            {
                if (GetWeekRebatePackage(pid) <= 0)//还没领取
                {
                    return true;
                }
                return false;
            }
            return false;
        }
        /// <summary>
        /// 本周充值钻石总数
        /// </summary>
        public static int GetWeekRebateDiamonds()
        {
            return ME.user.Query<int>("wr_total");
        }

        /// <summary>
        ///  返回礼包领取状况
        /// </summary>
        public static int GetWeekRebatePackage(int pid)
        {
            // Each pid has a 4-bit slot, but only the low 3 bits are read: pid 1 uses bits 0–2 and
            // pid 2 bits 4–6. For example, wr_bonus 33 gives 1 for pid 1 and 2 for pid 2.
            int wr_bonus = ME.user.Query<int>("wr_bonus");
            return (wr_bonus >> (((pid - 1) * 4))) & 0x7;
        }

        /// <summary>
        /// 返回总领取的礼包数量
        /// </summary>
        public static int GetWeekRebateCount()
        {
            // Adds the packed states of packages 1 through 6, so each package can add up to 7.
            int num = 0;
            num += GetWeekRebatePackage(1);
            num += GetWeekRebatePackage(2);
            num += GetWeekRebatePackage(3);
            num += GetWeekRebatePackage(4);
            num += GetWeekRebatePackage(5);
            num += GetWeekRebatePackage(6);
            return num;
        }
        #endregion

        #region 消费榜
        public static LPCValue getCostNames()
        {
            // Fills the mapping only while it is empty. Later calls return the same instance, so
            // changes made by a caller persist.
            if(costNames.AsMapping.Count == 0)
            {
                costNames = LPCValueFactory.CreateMapping();
                costNames.AsMapping.Add("gem", LPCValueFactory.Create(L.CALC_RANK_REWARD_COST_GEM));
                costNames.AsMapping.Add("money", LPCValueFactory.Create(L.CALC_RANK_REWARD_COST_MONEY));
                costNames.AsMapping.Add("lineage_point", LPCValueFactory.Create(L.CALC_RANK_REWARD_COST_LINEAGE));
                costNames.AsMapping.Add("faith", LPCValueFactory.Create(L.CALC_RANK_REWARD_COST_FAITH));
                costNames.AsMapping.Add("talent", LPCValueFactory.Create(L.CALC_RANK_REWARD_COST_TALENT));
                costNames.AsMapping.Add("skill_learn_point", LPCValueFactory.Create(L.CALC_RANK_REWARD_COST_LEARN));
                costNames.AsMapping.Add("devil_metal", LPCValueFactory.Create(L.CALC_RANK_REWARD_COST_EVIL));
                costNames.AsMapping.Add("totem_chip", LPCValueFactory.Create(L.CALC_RANK_REWARD_COST_TOTEM));
            }
            return costNames;
        }

        public static LPCValue getCostInfo()
        {
            return ME.user.Query<LPCValue>("cost_top");
        }

        public static LPCValue getCostBonus()
        {
            return ME.user.Query<LPCValue>("cost_top_bonus");
        }

        public static string GetRankType()
        {
            return rankName;
        }

        public static int GetRankNumber()
        {
            return myRank;
        }

        public static int GetCostNumber()
        {
            return myCost;
        }

        public static string GetRewardType()
        {
            // Reads "attrib_name" from the cost-ranking bonus mapping and returns an empty string
            // when there is no mapping.
            LPCValue bonusData = getCostBonus();
            if (bonusData != null && bonusData.IsMapping)
            {
                return bonusData.AsMapping["attrib_name"].AsString;
            }
            return String.Empty;
        }

        /// <summary>
        /// Same rule as CheckPacketReward: a positive "cnt" means something is claimable.
        /// </summary>
        public static bool CheckRankRewardCount(LPCValue data)
        {
            if (data.AsMapping.ContainsKey("cnt") && data.AsMapping["cnt"].AsInt > 0)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// 总可领取红点个数
        /// </summary>
        /// <returns></returns>
        public static int GetRankRewardCount()
        {
            // Same int-key 1 to 6 summation as GetCreditRewardCount, applied to the cost-ranking
            // bonus data.
            LPCValue data = getCostBonus();
            if (data != null && data.IsMapping)
            {
                int count = 0; //所有礼包可领取数量
                if (data.AsMapping.ContainsKey(1))
                {
                    count += data.AsMapping[1].AsInt;
                }
                if (data.AsMapping.ContainsKey(2))
                {
                    count += data.AsMapping[2].AsInt;
                }
                if (data.AsMapping.ContainsKey(3))
                {
                    count += data.AsMapping[3].AsInt;
                }
                if (data.AsMapping.ContainsKey(4))
                {
                    count += data.AsMapping[4].AsInt;
                }
                if (data.AsMapping.ContainsKey(5))
                {
                    count += data.AsMapping[5].AsInt;
                }
                if (data.AsMapping.ContainsKey(6))
                {
                    count += data.AsMapping[6].AsInt;
                }
                return count;
            }
            return 0;
        }
        #endregion
        #region 邀请活动
        public static int GetInvito() //邀请几人返回可邀请人数
        {
            // CALC_INVITE_NUM turns the invitation count into the number of rewards unlocked. Each
            // entry in "invitation_bonus" is one claimed reward and is subtracted from that
            // number.
            LPCValue invitor = ME.user.Query("invitation_info");
            
            if (invitor.AsMapping!=null&&invitor.AsMapping["invitation_num"] != null)
            {
                int start = ScriptM.Formula<int>("CALC_INVITE_NUM", invitor.AsMapping["invitation_num"].AsInt);
                
                LPCValue bonus = invitor.AsMapping["invitation_bonus"];
        
                if (bonus != null)
                {
                    // For example, 5 rewards unlocked with 2 claimed entries leaves 3.
                    return start - bonus.AsArray.Count;
                }
                else
                {
                    return start;
                }
            }
            return 0;
        }
        #endregion

        #region QQ邀请活动
        public static int GetQQInvRewardNum()
        {
            // Counts formula entries whose step is at most qq_inv_num and whose index is at least
            // qq_inv_bonus. qq_inv_bonus therefore acts as the number of entries already claimed
            // from the front.
            int qq_inv_num = ME.user.QueryAttrib("qq_inv_num");
            int qq_inv_bonus = ME.user.QueryAttrib("qq_inv_bonus");
            int step = 0;
            int reduceCount = 0;

            LPCValue vip_info = ScriptM.Formula<LPCValue>("CALC_QQ_INVITE_REWARD");

            for (var i = 0; i < vip_info.AsArray.Count; i++)
            {
                step = vip_info.AsArray[i].AsMapping["step"].AsInt;
                // For example, steps [1, 3, 5] with qq_inv_num 4 and qq_inv_bonus 1 count only
                // index 1, giving 1.
                if (step <= qq_inv_num && i >= qq_inv_bonus) {
                    reduceCount += 1;
                }
            }
            return reduceCount;
        }
        #endregion
        #region 运营活动
        /// <summary>
        /// 传入的id判断是否在该活动时间内
        /// </summary>
        public static bool InOpActivity(int activityID)
        {
            // The window is half-open, start ≤ now < end. An unknown id gets start and end 0, so
            // it is never in the window.
            int start = OpActivitysTime.AsMapping.ContainsKey(activityID) ? OpActivitysTime.AsMapping[activityID].AsArray[0].AsInt : 0;
            int over = OpActivitysTime.AsMapping.ContainsKey(activityID) ? OpActivitysTime.AsMapping[activityID].AsArray[1].AsInt : 0;
            return start <= Communicate.ServerTime && Communicate.ServerTime < over;
        }

        /// <summary>
        /// 传入的id判断活动豆子个数 在数据下发之前就能显示对应的活动入口，所以对对应的活动掉入口的显示在下方主菜单进行处理
        /// </summary>
        public static int GetOpActivityMenuHintNum(int activityID)
        {
            // Outside the time window this returns 0 without touching panel data. Inside it, every
            // item index in GetData is checked with GetItemStatus.
            int num = 0;
            if (InOpActivity(activityID))
            {
                for (int i = 0; i < GetData(activityID).Count; ++i)
                {
                    if (GetItemStatus(activityID, i))
                    {
                        num++;
                    }
                }
            }
            return num;
        }

        public static int GetOpActivityHintNum()
        {
            int num = 0;
            // Iterates the OpActivitysTime keys as ints, so activity ids there are int keys, while
            // GetRate looks up the user data by the id's string form.
            foreach(int  i in OpActivitysTime.AsMapping.Keys)
            {
                if (InOpActivity(i))
                {
                    num += GetOpActivityMenuHintNum(i);
                }
            }
            return num;
        }

        private static bool GetItemsStatus(int activityID)
        {
            for (int i = 0; i < GetData(activityID).Count; ++i)
            {
                if (GetItemStatus(activityID, i))
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// 传入的id该id下的具体信息
        /// </summary>
        public static LPCArray GetData(int activityID)
        {
            // Panel entries are arrays whose element 0 is the item list; item indexes used by the
            // status helpers are positions in this list.
            return OpActivitysPanel.AsMapping[activityID].AsArray[0].AsArray;
        }

        /// <summary>
        /// 传入的id判断在该活动的特定的索引 判断是否有活动下条件的可达豆子
        /// </summary>
        public static bool GetItemStatus(int activityID, int itemIndex)
        {
            // Order matters. A remaining claim count wins outright, and an item already marked
            // claimed is then rejected. Only unclaimed items reach the time, registration and
            // condition checks.
            if (RemainBonusNum(activityID, itemIndex) > 0)//判断特定类型是否有领取次数，若有直接返回
            {
                return true;
            }
            // Items that are already claimed with no remaining count never light a hint, even if
            // their conditions are met.
            if (IsBonusItem(activityID, itemIndex))
            {
                return false;
            }
            //截止领取时间限制
            LPCValue bonus_time = GetData(activityID)[itemIndex].AsMapping["bonus_time"];
            // An item whose "bonus_time" lies after the current server time is not available yet;
            // an empty or non-string value skips this check.
            if (bonus_time != null && bonus_time.IsString && !String.IsNullOrEmpty(bonus_time.AsString))
            {
                if (GameUtil.GetSeconds(GameUtil.TimeToDate(bonus_time.AsString)) > Communicate.ServerTime)
                {
                    return false;
                }
            }
            //注册时间限制
            LPCValue create_time = GetData(activityID)[itemIndex].AsMapping["create_time"];
            // With flag 0, accounts created after "time" are excluded; with any other flag,
            // accounts created before it are excluded. An empty time disables both checks.
            if (create_time != null && create_time.IsMapping)
            {
                int flag = create_time.AsMapping["flag"].AsInt;
                string time = create_time.AsMapping["time"].AsString;
                if (!String.IsNullOrEmpty(time) && flag == 0 && ME.user.Query<int>("create_time") > GameUtil.GetSeconds(GameUtil.TimeToDate(time)))
                {
                    return false;
                }
                if (!String.IsNullOrEmpty(time) && flag != 0 && ME.user.Query<int>("create_time") < GameUtil.GetSeconds(GameUtil.TimeToDate(time)))
                {
                    return false;
                }
            }

            // An item needs at least one condition; a missing or empty "cond" array is never
            // reported as reachable.
            LPCValue cond = GetData(activityID)[itemIndex].AsMapping["cond"];
            
            if (cond == null || !cond.IsArray || cond.AsArray.Count <= 0)
            {
                return false;
            }
            
            // The player's progress row for this item must exist and hold at least as many values
            // as there are conditions, or the item is not reachable.
            if (GetRate(activityID).AsMapping["progress"] == null || !GetRate(activityID).AsMapping["progress"].IsArray
                || GetRate(activityID).AsMapping["progress"].AsArray.Count <= itemIndex || GetRate(activityID).AsMapping["progress"].AsArray[itemIndex] == null
                || !GetRate(activityID).AsMapping["progress"].AsArray[itemIndex].IsArray || GetRate(activityID).AsMapping["progress"].AsArray[itemIndex].AsArray.Count < cond.AsArray.Count)
            {
                return false;
            }
            LPCArray rateVec = GetRate(activityID).AsMapping["progress"].AsArray[itemIndex].AsArray;
            // Each condition's "p1" target, which is 0 when missing or non-int, must not exceed
            // the matching progress value. For example, targets [10, 3] against progress [12, 2]
            // fail on the second.
            for (int i = 0; i < cond.AsArray.Count; ++i)
            {
                int p1 = (cond.AsArray[i].AsMapping["p1"] != null && cond.AsArray[i].AsMapping["p1"].IsInt) ? cond.AsArray[i].AsMapping["p1"].AsInt : 0;
                int rate = rateVec[i].AsInt;
                if (p1 > rate)
                {
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// 传入的id判断在该活动的特定的索引 判断是否是已经领取了的豆子
        /// </summary>
        public static bool IsBonusItem(int activityID, int itemIndex)
        {
            // Claimed means the "bonus" array holds int 1 at this index; any other value, type or
            // a short array counts as unclaimed.
            if (GetRate(activityID).AsMapping["bonus"] == null || !GetRate(activityID).AsMapping["bonus"].IsArray || GetRate(activityID).AsMapping["bonus"].AsArray.Count <= itemIndex
                || GetRate(activityID).AsMapping["bonus"].AsArray[itemIndex] == null || !GetRate(activityID).AsMapping["bonus"].AsArray[itemIndex].IsInt || GetRate(activityID).AsMapping["bonus"].AsArray[itemIndex].AsInt != 1)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// 传入的id判断在该活动的特定的索引 返回剩余可领取次数
        /// </summary>
        public static int RemainBonusNum(int activityID, int itemIndex)
        {
            // Returns the int at this index of "remain_bonus", or 0 when the array, index or int
            // type is missing.
            if (GetRate(activityID).AsMapping["remain_bonus"] == null || !GetRate(activityID).AsMapping["remain_bonus"].IsArray || GetRate(activityID).AsMapping["remain_bonus"].AsArray.Count <= itemIndex
                || GetRate(activityID).AsMapping["remain_bonus"].AsArray[itemIndex] == null || !GetRate(activityID).AsMapping["remain_bonus"].AsArray[itemIndex].IsInt)
            {
                return 0;
            }
            return GetRate(activityID).AsMapping["remain_bonus"].AsArray[itemIndex].AsInt;
        }

        /// <summary>
        /// 获取玩家的活动数据判断是否存在该活动
        /// mapping(A: mapping(rate: [0, 1, 0], memo: "", bounus: [0, 0, 0]), B: mapping(rate: [0, 0, 0], memo: "", bounus: [0, 1, 0]))
        /// </summary>
        public static LPCValue GetRate(int activityID)
        {
            // User data is keyed by the id's string form. When the entry is absent, a new empty
            // mapping is returned, so the callers' null checks on its fields treat everything as
            // missing.
            if (ME.user.Query("op_activity") != null && ME.user.Query("op_activity").IsMapping && ME.user.Query("op_activity").AsMapping[activityID.ToString()] != null && ME.user.Query("op_activity").AsMapping[activityID.ToString()].IsMapping)
            {
                return ME.user.Query("op_activity").AsMapping[activityID.ToString()];
            }
            return LPCValueFactory.CreateMapping();
        }
        #endregion

        /// <summary>
        /// 传入mapping（key,value），key的值是type2Reward{}中的一个，value是这个key对应的值
        /// 可返回具体的描述
        /// </summary>
        public static string GetBonusDescByLPCValue(LPCValue v)
        {
            // Every key must exist in type2Reward, because the dictionary is indexed directly.
            // Each value is read as an int.
            if (v == null || !v.IsMapping)
            {
                return String.Empty;
            }

            string desc = String.Empty;
            foreach (string key in v.AsMapping.Keys)
            {
                // Each line is the markup prefix plus the localized template with the amount
                // inserted, ending in a newline, so the result keeps a trailing newline.
                desc += String.Format("[ffc75a]" + type2Reward[key], v.AsMapping[key].AsInt) + "\n";
            }
            return desc;
        }

        /// <summary>
        /// 使用传入的list mapping（name [value])构建key为string,value为int 的mapping返回v
        /// </summary>
        public static void CreateDefaultBonus(out LPCValue v, List<DefaultBonus> bonusList)
        {
            // Produces one mapping per DefaultBonus in list order, pairing bonusName[i] with
            // bonusValue[i]. An empty list yields an empty array.
            v = LPCValueFactory.CreateArray();
            foreach (var bonus in bonusList)
            {
                LPCValue bonusMapping = LPCValueFactory.CreateMapping();
                for (int i = 0; i < bonus.bonusName.Count; ++i)
                {
                    // bonusValue must have at least as many entries as bonusName, since it is
                    // indexed with the same i.
                    bonusMapping.AsMapping.Add(bonus.bonusName[i], LPCValueFactory.Create(bonus.bonusValue[i]));
                }
                v.AsArray.Add(bonusMapping);
            }
        }
    }
}
