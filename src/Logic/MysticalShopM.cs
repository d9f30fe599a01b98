/*
 * Client-side cache and lookups for several in-game shops: a goods list and an attribute list
 * received from the server with a shared refresh time, operations-activity shops keyed by name
 * with start and end times, a VIP shop built from platform config rows, and a special shop chosen
 * by a bitmask. All state is static and shared, so setters such as SetShopList,
 * SetSpecialShopItemsData and SetVipShopItemID must run before the matching getters return useful
 * data. Most VIP item helpers repeat a lookup of the config row through GetVipShopItemRow and fall
 * back to 0, empty string or false when no row matches.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Logic;
using Logic.LPC;

namespace Logic
{
    public class MysticalShopM
    {
        /// <summary>
        /// Overwritten by both SetRefreshTime and SetShopList, so whichever ran last decides the
        /// value that GetRefreshTime and GetNextRefreshTime report.
        /// </summary>
        private static int refreshTime = 0; //刷新时间
        private static LPCValue goodsList = null; //道具列表
        private static LPCValue attribList = null; //属性列表
        public static LPCValue activityShopInfo = null; //运营活动商店数据
        public static LPCValue activityShopData = null; //运营活动商店
        private static List<int> vipShopItemID; //超级vip商店物品ID
        /// <summary>
        /// A running count that SetNewFlag adds to; RemoveNewFlag clears the per-list new_flag
        /// entries but does not reset this counter.
        /// </summary>
        public static int newFlag = 0; //新物品标识
        public static bool newVipShopItem = false; //vip商店是否有新物品
        /// <summary>
        /// Read as a bitmask by SetSpecialShopItemsData: bit (id - 1) set means special shop item
        /// id is offered.
        /// </summary>
        public static int shopBuyableItems = 0; //当前可购买的特殊商店物品ID

        /// <summary>
        /// 获得刷新时间
        /// </summary>
        /// <returns>-1为没有物品，0为第二天刷新，大于0为有刷新时间</returns>
        public static int GetRefreshTime()
        {
            return refreshTime;
        }

        /// <summary>
        /// 设置新物品数量
        /// </summary>
        /// <param name="flag"></param>
        public static void SetNewFlag(int flag)
        {
            // Adds rather than assigns, so calls with 2 and then 3 leave newFlag at 5; pass a
            // negative value to lower it.
            newFlag += flag;
        }

        /// <summary>
        /// 获得下次刷新时间
        /// </summary>
        /// <returns></returns>
        public static int GetNextRefreshTime()
        {
            // One hour after the stored time: a refreshTime of 1000 gives 4600.
            return refreshTime + 3600; //一个小时
        }

        /// <summary>
        /// 设置刷新时间
        /// </summary>
        /// <param name="time"></param>
        public static void SetRefreshTime(int time)
        {
            refreshTime = time;
        }

        /// <summary>
        /// 设置商店列表
        /// </summary>
        /// <param name="v"></param>
        public static void SetShopList(LPCValue v)
        {
            // The payload's "type" decides which cache slot is replaced; any type other than
            // "goods" or "attrib" stores nothing but still updates the refresh time below.
            string type = v.AsMapping["type"].AsString;
            if(type == "goods")
            {
                goodsList = v;
            }
            else if(type == "attrib")
            {
                attribList = v;
            }
            // Read on every call whatever the type, so a goods update and an attrib update share
            // one refresh time and the later one wins.
            refreshTime = v.AsMapping["refresh_time"].AsInt;
        }

        /// <summary>
        /// 获取道具列表
        /// </summary>
        /// <returns></returns>
        public static LPCValue GetGoodsList()
        {
            return goodsList;
        }

        /// <summary>
        /// 获取属性列表
        /// </summary>
        /// <returns></returns>
        public static LPCValue GetAttribList()
        {
            return attribList;
        }

        /// <summary>
        /// 清楚物品的新标识
        /// </summary>
        public static void RemoveNewFlag()
        {
            // Each list is checked separately because either may not have arrived yet; the payload
            // must contain a "new_flag" key for the write to succeed.
            if(goodsList != null)
                goodsList.AsMapping["new_flag"].AsInt = 0;
            if (attribList != null)
                attribList.AsMapping["new_flag"].AsInt = 0;
        }

        /// <summary>
        /// 获取运营活动商店开启时间
        /// </summary>
        /// <param name="activityName"></param>
        /// <returns></returns>
        public static int GetStartTimeActivityShop(string activityName)
        {
            // Each step of the guard checks the next lookup, so a missing shop, a missing
            // "start_time" or a non-integer value all yield 0 instead of failing.
            if (activityShopInfo != null && activityShopInfo.IsMapping && activityShopInfo.AsMapping.ContainsKey(activityName) && activityShopInfo.AsMapping[activityName].AsMapping.ContainsKey("start_time")
                && activityShopInfo.AsMapping[activityName].AsMapping["start_time"].IsInt)
            {
                return activityShopInfo.AsMapping[activityName].AsMapping["start_time"].AsInt;
            }
            return 0;
        }

        /// <summary>
        /// 获取运营活动商店结束时间
        /// </summary>
        /// <param name="activityName"></param>
        /// <returns></returns>
        public static int GetEndTimeActivityShop(string activityName)
        {
            if (activityShopInfo != null && activityShopInfo.IsMapping && activityShopInfo.AsMapping.ContainsKey(activityName) && activityShopInfo.AsMapping[activityName].AsMapping.ContainsKey("end_time")
                && activityShopInfo.AsMapping[activityName].AsMapping["end_time"].IsInt)
            {
                return activityShopInfo.AsMapping[activityName].AsMapping["end_time"].AsInt;
            }
            return 0;
        }

        /// <summary>
        /// 运营活动商店指定的商店是否开放
        /// </summary>
        /// <returns></returns>
        public static bool GetActivityEnable(string activityName)
        {
            if(activityShopInfo != null && activityShopInfo.IsMapping)
            {
                // A shop counts as open when server time lies strictly between start and end, or
                // when its end time is 0 or less; an activity name absent from the info mapping
                // has an end time of 0 and so also counts as open.
                if ((GetStartTimeActivityShop(activityName) < Communicate.ServerTime && GetEndTimeActivityShop(activityName) > Communicate.ServerTime) ||
                    GetEndTimeActivityShop(activityName) <= 0)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// 运营活动商店中是否有开放的商店
        /// </summary>
        /// <returns></returns>
        public static bool GetActivityEnable()
        {
            if(activityShopInfo != null && activityShopInfo.IsMapping)
            {
                // Returns on the first open shop, so the result is true if any key passes the
                // per-name check.
                foreach(string key in activityShopInfo.AsMapping.Keys)
                {
                    if (GetActivityEnable(key))
                    {
                        return true;
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// 获取当前开启的商店名
        /// </summary>
        /// <returns></returns>
        public static string GetCurActivityName()
        {
            string activityName = string.Empty;
            if(activityShopInfo != null && activityShopInfo.IsMapping)
            {
                // Starting at -1 means the first open shop is always taken through the second
                // branch; after that a shop replaces the choice when it has a positive end time
                // earlier than the current one, or when the current choice has no positive end
                // time.
                int endTime = -1;
                foreach(string key in activityShopInfo.AsMapping.Keys)
                {
                    if(GetActivityEnable(key))
                    {
                        // Example: open shops ending at 500 and then 300 give "500" first and then
                        // switch to the one ending at 300; a later shop with end time 0 does not
                        // replace a choice whose end is positive.
                        if(GetEndTimeActivityShop(key) > 0 && GetEndTimeActivityShop(key) < endTime)
                        {
                            endTime = GetEndTimeActivityShop(key);
                            activityName = key;
                        }
                        else if(endTime <= 0)
                        {
                            endTime = GetEndTimeActivityShop(key);
                            activityName = key;
                        }
                    }
                }
            }

            return activityName;
        }

        /// <summary>
        /// 获取指定商店的商品列表
        /// </summary>
        /// <returns></returns>
        public static List<LPCValue> GetActivityItems()
        {
            List<LPCValue> itemList = new List<LPCValue>();
            if (activityShopData == null)
            {
                return itemList;
            }

            // The items are the values of the "items_info" mapping; their keys are discarded and
            // the order comes only from the sort below.
            LPCValue itemsInfo = activityShopData.AsMapping["items_info"];
            foreach (LPCValue item in itemsInfo.AsMapping.Values)
            {
                itemList.Add(item);
            }

            // Sorts by "pos" ascending and breaks ties by "id" ascending, so items with pos 1 and
            // ids 7 and 3 come out as id 3, then id 7.
            itemList.Sort(delegate(LPCValue x, LPCValue y) {
                if (x.AsMapping["pos"].AsInt < y.AsMapping["pos"].AsInt)
                {
                    return -1;
                }
                else if (x.AsMapping["pos"].AsInt > y.AsMapping["pos"].AsInt)
                {
                    return 1;
                }
                if (x.AsMapping["id"].AsInt < y.AsMapping["id"].AsInt)
                {
                    return -1;
                }
                else if (x.AsMapping["id"].AsInt > y.AsMapping["id"].AsInt)
                {
                    return 1;
                }
                return 0;
            });

            return itemList;
        }
        
        /// <summary>
        /// 获取物品描述
        /// </summary>
        /// <param name="type"></param>
        /// <returns></returns>
        public static List<string> GetPropDesc(string type)
        {
            List<string> desc = new List<string>();
            // Each known currency type yields a title line and a description line; an unknown type
            // returns an empty list.
            switch (type)
            {
                case "skill_point":
                    {
                        desc.Add(L.MysticalShopM_1);
                        desc.Add(L.MysticalShopM_2);
                        break;
                    }
                case "money":
                    {
                        desc.Add(L.MysticalShopM_3);
                        desc.Add(L.MysticalShopM_4);
                        break;
                    }
                case "faith":
                    {
                        desc.Add(L.MysticalShopM_5);
                        desc.Add(L.MysticalShopM_6);
                        break;
                    }
                case "lineage_point":
                    {
                        desc.Add(L.MysticalShopM_7);
                        desc.Add(L.MysticalShopM_8);
                        break;
                    }
                case "rep":
                    {
                        desc.Add(L.MysticalShopM_9);
                        desc.Add(L.MysticalShopM_10);
                        break;
                    }
                case "totem_chip":
                    {
                        desc.Add(L.MysticalShopM_11);
                        desc.Add(L.MysticalShopM_12);
                        break;
                    }
                case "vigor":
                    {
                        desc.Add(L.MysticalShopM_13);
                        desc.Add(L.MysticalShopM_14);
                        break;
                    }
                case "sp":
                    {
                        desc.Add(L.MysticalShopM_15);
                        desc.Add(L.MysticalShopM_16);
                        break;
                    }
                case "bsp":
                    {
                        desc.Add(L.MysticalShopM_17);
                        desc.Add(L.MysticalShopM_18);
                        break;
                    }
                case "gem":
                    {
                        desc.Add(L.MysticalShopM_19);
                        desc.Add(L.MysticalShopM_20);
                        break;
                    }
                case "shop_gem":
                    {
                        desc.Add(L.MysticalShopM_27);
                        desc.Add(L.MysticalShopM_28);
                        break;
                    }
                case "bind_gem":
                    {
                        desc.Add(L.MysticalShopM_21);
                        desc.Add(L.MysticalShopM_22);
                        break;
                    }
                case "talent":
                    {
                        desc.Add(L.MysticalShopM_23);
                        desc.Add(L.MysticalShopM_24);
                        break;
                    }
                case "devil_metal":
                    {
                        desc.Add(L.MysticalShopM_25);
                        desc.Add(L.MysticalShopM_26);
                        break;
                    }
                case "fixedVigor":
                    {
                        desc.Add(L.MysticalShopM_29);
                        desc.Add(L.MysticalShopM_30);
                        break;
                    }
            }
            return desc;
        }

        /// <summary>
        /// 返回物品特性、描述
        /// </summary>
        /// <param name="itemType">物品类型</param>
        /// <param name="id">物品id</param>
        /// <returns></returns>
        public static List<string> GetPropDesc(string itemType, int id)
        {
            List<string> desc = new List<string>();

            // Only "special_item" produces text; any other item type, or an id outside 1 to 4,
            // gives an empty list.
            if (itemType.Equals("special_item"))
            {
                // The purchase count comes from the user's special_shop_items array and the cap
                // from the CALA_SPECIAL_ITEM_LIMIT script formula; both fill the placeholders of
                // the second line.
                int num = GetSpecialShopItemTimes(id);
                int maxLimit = ScriptM.Formula<int>("CALA_SPECIAL_ITEM_LIMIT", new object[] { id });
                switch (id)
                {
                    case 1:
                        {
                            desc.Add(L.MysticalShopM_29);
                            desc.Add(string.Format(L.MysticalShopM_30, num, maxLimit));
                        }
                        break;
                    case 2:
                        {
                            desc.Add(L.MysticalShopM_31);
                            desc.Add(string.Format(L.MysticalShopM_32, num, maxLimit));
                        }
                        break;
                    case 3:
                        {
                            desc.Add(L.MysticalShopM_33);
                            desc.Add(string.Format(L.MysticalShopM_34, num, maxLimit));
                        }
                        break;
                    case 4:
                        {
                            desc.Add(L.MysticalShopM_35);
                            desc.Add(string.Format(L.MysticalShopM_36, num, maxLimit));
                        }
                        break;
                    default:
                        break;
                }
            }

            return desc;
        }

        /// <summary>
        /// 移除VIP商店商品ID
        /// </summary>
        public static void RemoveVipShopItemID()
        {
            // Clearing the cache makes the next GetVipShopItemID call rebuild the list from the
            // config and the user's current VIP rank.
            vipShopItemID = null;
        }

        /// <summary>
        /// 获取vip商店物品ID
        /// </summary>
        /// <returns></returns>
        public static List<int> GetVipShopItemID()
        {
            // Built lazily on first use and then reused until RemoveVipShopItemID clears it.
            if (vipShopItemID == null)
            {
                SetVipShopItemID();
            }
            return vipShopItemID;
        }

        /// <summary>
        /// 设置vip商店物品ID
        /// </summary>
        public static void SetVipShopItemID()
        {
            List<int> itemIDList = new List<int>();

            IEnumerable<IRow> data = GameConfigPlatform.GetPlatformData(GameConfig_vip_shop.instance);

            #region 将当前VIP等级及高一档VIP等级的物品添加至列表
            foreach (IRow row in data)
            {
                // A row is kept when the rank of its required VIP level is at most the user's rank
                // level plus 2, so items up to two ranks above the user are listed.
                if (VipM.GetUserVipRankLevel() + 2 >= VipM.GetRankByLevel(row.Query<int>("vip_level")))
                {
                    itemIDList.Add(row.Query<int>("id"));
                }
            }
            #endregion

            #region 将ID按照配置表中的pos大小排列，若pos相同则按照所需VIP的大小排列,若所需VIP相同则按照id大小排列
            // Order is pos ascending, then required VIP level descending, then id ascending; each
            // comparison repeats a linear search over the config rows through the item helpers.
            itemIDList.Sort(delegate(int x, int y)
            {
                int xPos = GetVipShopItemPos(x);
                int yPos = GetVipShopItemPos(y);
                if (xPos < yPos)
                {
                    return -1;
                }
                else if (xPos > yPos)
                {
                    return 1;
                }
                int xNeedVip = GetVipShopItemNeedVip(x);
                int yNeedVip = GetVipShopItemNeedVip(y);
                if (xNeedVip > yNeedVip)
                {
                    return -1;
                }
                else if (xNeedVip < yNeedVip)
                {
                    return 1;
                }
                if (x < y)
                {
                    return -1;
                }
                else if (x > y)
                {
                    return 1;
                }
                return 0;
            });
            #endregion
            vipShopItemID = itemIDList;
        }

        /// <summary>
        /// 获取vip商店物品的配置行
        /// </summary>
        /// <param name="id">商品ID</param>
        /// <returns></returns>
        public static IRow GetVipShopItemRow(int id)
        {
            // A linear search over the platform's VIP shop rows on every call; returns null when
            // no row has this id.
            return GameConfigPlatform.GetPlatformData(GameConfig_vip_shop.instance).Find(delegate(IRow row){
                return row.Query<int>("id") == id; 
            });
        }

        /// <summary>
        /// 获取VIP商店物品物品名称
        /// </summary>
        /// <param name="id">物品ID</param>
        /// <returns></returns>
        public static string GetVipShopItemName(int id)
        {
            IRow row = GetVipShopItemRow(id);
            if (row == null)
            {
                return string.Empty;
            }
            return row.Query<string>("name");
        }

        /// <summary>
        /// 查找VIP物品所需VIP等级
        /// </summary>
        /// <param name="id">物品ID</param>
        /// <returns></returns>
        public static int GetVipShopItemNeedVip(int id)
        {
            IRow row = GetVipShopItemRow(id);
            if (row == null)
            {
                return 0;
            }
            return row.Query<int>("vip_level");
        }

        /// <summary>
        /// 查找VIP物品在物品栏的位置
        /// </summary>
        /// <param name="id">物品ID</param>
        /// <returns></returns>
        public static int GetVipShopItemPos(int id)
        {
            IRow row = GetVipShopItemRow(id);
            if (row == null)
            {
                return 0;
            }
            return row.Query<int>("pos");
        }

        /// <summary>
        /// 查找VIP物品复活币价格
        /// </summary>
        /// <param name="id">物品ID</param>
        /// <returns></returns>
        public static int GetVipShopItemCost(int id)
        {
            IRow row = GetVipShopItemRow(id);
            if (row == null)
            {
                return 0;
            }
            // The row's "cost" string is a key into the gem cost config, and that row's "num" is
            // the price.
            IRow cost_row = GameConfig_gem_cost_config.instance.FindByKey("id", row.Query<string>("cost"));
            return cost_row.Query<int>("num");
        }

        /// <summary>
        /// 查找VIP物品原价
        /// </summary>
        /// <param name="id">物品ID</param>
        /// <returns></returns>
        public static int GetVipShopItemPrimePrice(int id)
        {
            IRow row = GetVipShopItemRow(id);
            if (row == null)
            {
                return 0;
            }
            return row.Query<int>("prime_price");
        }
        
        /// <summary>
        /// 获取vip商店物品Icon的ID
        /// </summary>
        /// <param name="id">物品ID</param>
        /// <returns></returns>
        public static string GetVipShopItemIconID(int id)
        {
            IRow row = GetVipShopItemRow(id);
            if (row == null)
            {
                return string.Empty;
            }
            return row.Query<string>("icon");
        }

        /// <summary>
        /// 获取VIP商店物品颜色
        /// </summary>
        /// <param name="id">物品ID</param>
        /// <returns></returns>
        public static int GetVipShopItemColor(int id)
        {
            IRow row = GetVipShopItemRow(id);
            if (row == null)
            {
                return 0;
            }
            return row.Query<int>("color");
        }

        /// <summary>
        /// 获取VIP商店物品是否每日清零
        /// </summary>
        /// <param name="id">物品ID</param>
        /// <returns></returns>
        public static bool GetVipShopItemDailyClear(int id)
        {
            IRow row = GetVipShopItemRow(id);
            if (row == null)
            {
                return false;
            }
            // Any positive "daily_clear" value counts as true.
            return row.Query<int>("daily_clear")>0;
        }

        /// <summary>
        /// 获取VIP商店物品限购状态
        /// </summary>
        /// <param name="id">物品ID</param>
        /// <returns></returns>
        public static int GetVipShopBuyLimit(int id)
        {
            IRow row = GetVipShopItemRow(id);
            if (row == null)
            {
                return 0;
            }
            return row.Query<int>("buy_limit");
        }

        /// <summary>
        /// 获取VIP商店物品购买计数
        /// </summary>
        /// <param name="id">物品ID</param>
        /// <returns></returns>
        public static int GetVipShopBuyNum(int id)
        {
            int recordId = GetVipShopRecordId(id);

            // The count comes from a per-user byte buffer; a record id of 0 or less, a missing or
            // non-buffer value, or a buffer shorter than the record id all give 0.
            if (recordId <= 0 || ME.user.Query("vip_shop_num") == null ||
                !ME.user.Query("vip_shop_num").IsBuffer || ME.user.Query("vip_shop_num").AsBuffer.Length < recordId)
            {
                return 0;
            }
            else
            {
                byte[] buffer = ME.user.Query("vip_shop_num").AsBuffer;
                // Record ids are 1-based, so record id 3 reads buffer[2]; a byte holds counts from
                // 0 to 255.
                return buffer[recordId - 1];
            }
        }

        /// <summary>
        /// 获取VIP商店物品记录ID
        /// </summary>
        /// <param name="id">物品ID</param>
        /// <returns></returns>
        public static int GetVipShopRecordId(int id)
        {
            IRow row = GetVipShopItemRow(id);
            if (row == null)
            {
                return 0;
            }
            return row.Query<int>("record_id");
        }

        /// <summary>
        /// 是否需要容器
        /// </summary>
        /// <param name="id">物品ID</param>
        /// <returns></returns>
        public static bool GetVipShopRequire(int id)
        {
            IRow row = GetVipShopItemRow(id);
            if (row == null)
            {
                return false;
            }
            return row.Query<int>("container_require") > 0;
        }

        /// <summary>
        /// 获取VIP商店物品的class_id
        /// </summary>
        /// <param name="id">物品ID</param>
        /// <returns></returns>
        public static int GetVipShopClassId(int id)
        {
            IRow row = GetVipShopItemRow(id);
            if (row == null)
            {
                return 0;
            }
            // The "bonus_arg" column holds a serialized LPC mapping whose "class_id" is stored as
            // a string and converted to int here.
            LPCMapping m = LPCRestoreString.RestoreFromString(row.Query<string>("bonus_arg")).AsMapping;
            return Convert.ToInt32(m["class_id"].AsString);
        }

        /// <summary>
        /// 获取VIP商店物品描述
        /// </summary>
        /// <param name="id">物品ID</param>
        /// <returns></returns>
        public static string GetVipShopDescScript(int id)
        {
            IRow row = GetVipShopItemRow(id);
            if (row == null)
            {
                return string.Empty;
            }
            return row.Query<string>("desc_script");
        }

        //特殊商店物品列表
        private static LPCValue specialShopItemsData = LPCValueFactory.CreateArray();

        /// <summary>
        /// 按配置表的sort排序存储商品数据
        /// </summary>
        public static void SetSpecialShopItemsData()
        {
            // Reset first so the old array is dropped before the new one is computed.
            specialShopItemsData = LPCValueFactory.CreateArray();
            int id = 0;
            List<int> tmpIdList = new List<int>();
            foreach (IRow row in GameConfig_ios_special_shop.instance.Values)
            {
                id = row.Query<int>("id");
                // With shopBuyableItems = 5 (binary 101), ids 1 and 3 are kept and id 2 is
                // skipped.
                if ((shopBuyableItems & (1 << (id-1))) > 0)
                {
                    tmpIdList.Add(id);
                }
            }
            //对获取到的临时数据进行排序
            tmpIdList.Sort(delegate(int x, int y)
            {
                // Sorts by the config "sort" column ascending, then by id ascending; each
                // comparison looks both rows up again.
                int sortX = GameConfig_ios_special_shop.instance.FindByKey("id", x).Query<int>("sort");
                int sortY = GameConfig_ios_special_shop.instance.FindByKey("id", y).Query<int>("sort");
                if (sortX < sortY)
                {
                    return -1;
                }
                else if (sortX > sortY)
                {
                    return 1;
                }
                if (x < y)
                {
                    return -1;
                }
                else if (x > y)
                {
                    return 1;
                }
                return 0;
            });
            // The script formula turns the sorted id list into the stored item data, so the final
            // contents depend on what CALA_SPECIAL_SHOP_ITEMS returns.
            specialShopItemsData = ScriptM.Formula<LPCValue>("CALA_SPECIAL_SHOP_ITEMS", new object[] { tmpIdList });
        }
        
        public static LPCValue GetSpecialShopItemsData()
        {
            return specialShopItemsData;
        }

        /// <summary>
        /// 获取指定道具可购买次数
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        public static int GetSpecialShopItemTimes(int id)
        {
            int times = 0;
            // Ids are 1-based positions in the user's special_shop_items array; a missing array,
            // one with fewer than id entries, or a non-integer entry gives 0.
            if (ME.user.Query("special_shop_items") != null && ME.user.Query("special_shop_items").IsArray &&
                ME.user.Query("special_shop_items").AsArray.Count >= id && ME.user.Query("special_shop_items").AsArray[id-1].IsInt)
            {
                times = ME.user.Query("special_shop_items").AsArray[id-1].AsInt;
            }
            return times;
        }

        /// <summary>
        /// 获取指定道具的icon
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        public static string GetSpecialShopItemIcon(int id)
        {
            return GameConfig_ios_special_shop.instance.FindByKey("id", id).Query<string>("icon");
        }

        /// <summary>
        /// 获取指定道具的attrib
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        public static string GetSpecialShopItemAttrib(int id)
        {
            return GameConfig_ios_special_shop.instance.FindByKey("id", id).Query<string>("attrib_name");
        }
    }
}
