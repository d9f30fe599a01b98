/*
 * Applies server condition switches by type. They cover special-offer data for pet upgrade and
 * evaluation, the VVIP service toggle, lottery prices and window, evocation rates and window, and
 * the level and ladder ranking windows. Each case reads from extra_data and writes static fields
 * of the matching manager. Both ranking cases also install a fixed five-tier gem and money bonus
 * table through ActivityM.CreateDefaultBonus. Unknown types do nothing.
 */
using Logic.LPC;
using System.Collections.Generic;
using UnityEngine;

namespace Logic
{
    public class MsgNotifyServerCondition : MsgHandler
    {
        private static Dictionary<string, int> conditionMap;

        public string GetName()
        {
            return "MSG_NOTIFY_SERVER_CONDITION";
        }

        public void Go(LPCValue para)
        {
            // Rejects a null, non-mapping or type-less payload before the switch reads type.
            if (para == null || !para.IsMapping || para.AsMapping["type"] == null)
            {
                return;
            }
            string type = para.AsMapping["type"].AsString;
            switch (type) {
                case "upgrade_pet":
                    // Only a present special_offers_info replaces favourableInfo. Otherwise the
                    // previous value stays.
                    if (para.AsMapping["extra_data"] != null && para.AsMapping["extra_data"].AsMapping["special_offers_info"] != null)
                    {
                        PetSacrificeM.favourableInfo = para.AsMapping["extra_data"].AsMapping["special_offers_info"];
                    }
                    break;
                case "pet_evaluate":
                    // Same rule as upgrade_pet, applied to pet evaluation offers.
                    if (para.AsMapping["extra_data"] != null && para.AsMapping["extra_data"].AsMapping["special_offers_info"] != null) {
						PetEvaluationM.favourableInfo = para.AsMapping["extra_data"].AsMapping["special_offers_info"];
					}
					break;
				case "vip_custom_service":
                    // VVIP is turned off only when extra_data exists and is_open is 0. A missing
                    // extra_data turns it on.
                    if (para.AsMapping["extra_data"] != null && para.AsMapping["extra_data"].AsMapping["is_open"].AsInt == 0)
                    {
                        VipM.EnableVvip = false;
                    }
                    else
                    {
                        VipM.EnableVvip = true;
                    }
                    break;
                case "lottery":
                    // Without extra_data, lottery prices and times keep their old values.
                    if (para.AsMapping["extra_data"] != null) {
                        // Each price updates only when its key is in cost_map. The start and end
                        // times are taken from activity_time whenever extra_data exists.
                        if (para.AsMapping["extra_data"].AsMapping["cost_map"].AsMapping.ContainsKey("one")){
                            LotteryBoxM.onePrice = para.AsMapping["extra_data"].AsMapping["cost_map"].AsMapping["one"].AsInt;
                        }
                        if (para.AsMapping["extra_data"].AsMapping["cost_map"].AsMapping.ContainsKey ("ten")) {
							LotteryBoxM.tenPrice = para.AsMapping["extra_data"].AsMapping["cost_map"].AsMapping["ten"].AsInt;
                        }
                        LotteryBoxM.startTime = para.AsMapping["extra_data"].AsMapping["activity_time"].AsMapping["start_time"].AsInt;
                        LotteryBoxM.endTime = para.AsMapping["extra_data"].AsMapping["activity_time"].AsMapping["end_time"].AsInt;
                    }
                    break;
                case "sp_exchange":
                    // Each evocation field updates only if its key is in special_offers_info, so a
                    // partial payload leaves the other fields as they were.
                    LPCValue value = para.AsMapping["extra_data"].AsMapping["special_offers_info"];
                    if (value.AsMapping.ContainsKey("type")){
                        EvocationM.type = value.AsMapping["type"].AsInt;
                    }
                    if (value.AsMapping.ContainsKey("sp_rate")){
                        EvocationM.spRate = value.AsMapping["sp_rate"].AsInt;
                    }
                    if (value.AsMapping.ContainsKey("bsp_rate")){
                        EvocationM.bspRate = value.AsMapping["bsp_rate"].AsInt;
                    }
                    if (value.AsMapping.ContainsKey("start_time")){
                        EvocationM.startTime = value.AsMapping["start_time"].AsInt;
                    }
                    if (value.AsMapping.ContainsKey("end_time")){
                        EvocationM.endTime = value.AsMapping["end_time"].AsInt;
                    }
                    break;
                case "level_ranking":
                    // The window start, end and minimum level are each taken only when their key
                    // is present.
                    if (para.AsMapping["extra_data"].AsMapping.ContainsKey("start_time"))
                    {
                        ActivityM.levelRankStartTime = para.AsMapping["extra_data"].AsMapping["start_time"].AsInt;
                    }
                    if (para.AsMapping["extra_data"].AsMapping.ContainsKey("end_time"))
                    {
                        ActivityM.levelRankEndTime = para.AsMapping["extra_data"].AsMapping["end_time"].AsInt;
                    }
                    if (para.AsMapping["extra_data"].AsMapping.ContainsKey("level_request"))
                    {
                        ActivityM.levelRankMinLevel = para.AsMapping["extra_data"].AsMapping["level_request"].AsInt;
                    }
                    // Builds five default tiers in list order as gem and money pairs: 300/500000,
                    // 200/300000, 150/200000, 100/100000, 50/50000.
                    List<DefaultBonus> levelBonus = new List<DefaultBonus>();

                    levelBonus.Add(new DefaultBonus(new List<string>() { "gem", "money" }, new List<int>() { 300, 500000 }));
                    levelBonus.Add(new DefaultBonus(new List<string>() { "gem", "money" }, new List<int>() { 200, 300000 }));
                    levelBonus.Add(new DefaultBonus(new List<string>() { "gem", "money" }, new List<int>() { 150, 200000 }));
                    levelBonus.Add(new DefaultBonus(new List<string>() { "gem", "money" }, new List<int>() { 100, 100000 }));
                    levelBonus.Add(new DefaultBonus(new List<string>() { "gem", "money" }, new List<int>() { 50, 50000 }));

                    // levelRankBonus is reset to these defaults on every level_ranking message.
                    ActivityM.CreateDefaultBonus(out ActivityM.levelRankBonus, levelBonus);
                    break;
                case "ladder_ranking":
                    // Start and end update only when present. The end time is written to
                    // warfamekEndTime.
                    if (para.AsMapping["extra_data"].AsMapping.ContainsKey("start_time"))
                    {
                        ActivityM.warfameStartTime = para.AsMapping["extra_data"].AsMapping["start_time"].AsInt;
                    }
                    if (para.AsMapping["extra_data"].AsMapping.ContainsKey("end_time"))
                    {
                        ActivityM.warfamekEndTime = para.AsMapping["extra_data"].AsMapping["end_time"].AsInt;
                    }
                    // Uses the same five tiers as level ranking. They remain warfameBonus until a
                    // ladder ranking info message brings a non-empty bonus_config.
                    List<DefaultBonus> ladderBonus = new List<DefaultBonus>();

                    ladderBonus.Add(new DefaultBonus(new List<string>() { "gem", "money" }, new List<int>() { 300, 500000 }));
                    ladderBonus.Add(new DefaultBonus(new List<string>() { "gem", "money" }, new List<int>() { 200, 300000 }));
                    ladderBonus.Add(new DefaultBonus(new List<string>() { "gem", "money" }, new List<int>() { 150, 200000 }));
                    ladderBonus.Add(new DefaultBonus(new List<string>() { "gem", "money" }, new List<int>() { 100, 100000 }));
                    ladderBonus.Add(new DefaultBonus(new List<string>() { "gem", "money" }, new List<int>() { 50, 50000 }));

                    // Overwrites any bonus_config stored earlier by the ladder ranking info
                    // handler.
                    ActivityM.CreateDefaultBonus(out ActivityM.warfameBonus, ladderBonus);
                    break;
            }
        }
    }
}
