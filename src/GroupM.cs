/*
 * Keeps client-side caches of alliance data received from the server and turns them into sorted
 * lists, display strings and shop prices for the UI. Setter methods store server replies in static
 * fields; the group list and the member list are built up across pages until a reply's is_end flag
 * ends the series. Getter methods sort or filter the cached values on every call. Membership, rank
 * and shop purchase counts come from the current user's dbase through ME.user, while skill, shop
 * and invade-step details are looked up by id in config tables. The shop price, count, total,
 * description and dialog methods all switch on the same row property string, so a new property has
 * to be added to each of those switches.
 */
using System;
using System.Collections.Generic;
using Logic;
using Logic.LPC;
using UnityEngine;

/// <summary>
/// All members are static, so every instance shares the same caches and callers use the type
/// directly.
/// </summary>
public class GroupM : MonoBehaviour
{
    private const int GROUP_MAX_LEVEL = 10;

    /// <summary>
    /// Replaced only by replies that pass the cookie check in SetGroupRecordData; any other reply
    /// leaves the previous array in place.
    /// </summary>
    private static LPCArray groupRecordData;
    /// <summary>
    /// Raw info reply. The readers expect a mapping with a "value" submapping inside it.
    /// </summary>
    private static LPCValue groupInfoData;
    private static LPCValue groupMemberData;
    /// <summary>
    /// Group list gathered across pages and reordered in place by GetGroupData.
    /// </summary>
    private static List<LPCValue> groupData = new List<LPCValue>();
    /// <summary>
    /// When this is 1, the next SetGroupData starts a new list; any other value makes it append. It
    /// starts at 1, so the first reply always replaces the list.
    /// </summary>
    public static int isEnd = 1;
    /// <summary>
    /// Same paging rule as isEnd, applied to the member list in SetGroupMemberData.
    /// </summary>
    private static int isMemberEnd = 1;
    private static LPCValue groupRequestList;
    /// <summary>
    /// Request replies keyed by their "address" string; a later reply for the same address
    /// overwrites the earlier one.
    /// </summary>
    public static Dictionary<string, LPCValue> requestInfo = new Dictionary<string, LPCValue>();
    /// <summary>
    /// While this is true, IsShowRequestHint returns false whatever requests are pending.
    /// </summary>
    public static bool IsRequestCheck = false;

    public static void SetGroupData(LPCValue v)
    {
        // The flag is tested before it is updated below, so the previous reply decides whether
        // this page replaces or extends the list.
        if (isEnd == 1)
        {
            groupData = new List<LPCValue>(v.AsMapping["group_list"].AsArray.Values);
        }
        else
        {
            groupData.AddRange(v.AsMapping["group_list"].AsArray.Values);
        }

        // Stored after the merge so that it controls how the next page is handled.
        isEnd = v.AsMapping["is_end"].AsInt;
    }

    public static List<LPCValue> GetGroupData()
    {
        if (groupData == null)
        {
            return null;
        }

        // Sorts the cached list itself by level descending, then by count descending, and returns
        // that same list rather than a copy. Example: levels 5 and 3 put the level 5 group first;
        // two level 4 groups with counts 12 and 8 put the 12 first.
        groupData.Sort(delegate(LPCValue x, LPCValue y)
        {
            if (x.AsMapping["level"].AsInt > y.AsMapping["level"].AsInt)
            {
                return -1;
            }
            else if (x.AsMapping["level"].AsInt < y.AsMapping["level"].AsInt)
            {
                return 1;
            }
            else
            {
                if (x.AsMapping["count"].AsInt > y.AsMapping["count"].AsInt)
                {
                    return -1;
                }
                else
                {
                    return 1;
                }
            }
        }
        );

        return groupData;
    }

    public static void SetGroupRecordData(LPCValue v)
    {
        if (v == null || !v.IsMapping)
        {
            return;
        }

        // Only replies whose cookie field equals 131 are stored; other mappings are ignored.
        if (v.AsMapping["cookie"].AsInt == 131)
        {
            groupRecordData = v.AsMapping["data"].AsArray;
        }
    }

    public static LPCArray GetGroupRecordData()
    {
        return groupRecordData;
    }

    public static void SetGroupInfoData(LPCValue v)
    {
        groupInfoData = v;
    }

    public static LPCValue GetGroupInfoData()
    {
        // Returns the inner "value" mapping, or null when nothing has been stored or the stored
        // value is not a mapping.
        if (groupInfoData == null || !groupInfoData.IsMapping)
        {
            return null;
        }

        return groupInfoData.AsMapping["value"];
    }

    /// <summary>
    /// Returns 0 when no info is loaded. GetShopItemTotal builds its limits from this value.
    /// </summary>
    public static int GetGroupLevel()
    {
        if (groupInfoData == null || !groupInfoData.IsMapping)
        {
            return 0;
        }

        return groupInfoData.AsMapping["value"].AsMapping["level"].AsInt;
    }

    public static string GetGroupReplacer()
    {
        // Returns an empty string when info is missing or has no replacer_rid key.
        if (GetGroupInfoData() == null || !GetGroupInfoData().AsMapping.ContainsKey("replacer_rid"))
        {
            return string.Empty;
        }
        return GetGroupInfoData().AsMapping["replacer_rid"].AsString;
    }

    public static void SetGroupMemberData(LPCValue v)
    {
        // The first page replaces the member array; later pages append to that same LPCArray.
        if (isMemberEnd == 1)
        {
            groupMemberData = v.AsMapping["member_info"];
        }
        else
        {
            groupMemberData.AsArray.Append(v.AsMapping["member_info"].AsArray);
        }

        // A reply without is_end is treated as 0, so the next reply is appended.
        if (v.AsMapping.ContainsKey("is_end"))
        {
            isMemberEnd = v.AsMapping["is_end"].AsInt;
        }
        else
        {
            isMemberEnd = 0;
        }

        // Runs over the whole merged array after every page. Each member whose station equals
        // L.GroupM_1 is swapped into index 0, and the previous front entry moves to its slot. If
        // several members match, the last match ends up first.
        LPCArray array = groupMemberData.AsArray;
        for (int i = 0; i < array.Count; i++)
        {
            LPCValue vItem = array[i];
            if (vItem != null && vItem.IsMapping &&
                vItem.AsMapping.ContainsKey("station") && vItem.AsMapping["station"].AsString == L.GroupM_1)
            {
                LPCValue item1 = array[0];
                array[0] = array[i];
                array[i] = item1;
            }
        }
    }

    public static List<LPCValue> GetGroupMember()
    {
        if (groupMemberData == null || !groupMemberData.IsArray)
        {
            return null;
        }

        // The comparator puts x first when its station is L.GroupM_2, puts x first when y's
        // station is L.GroupM_3, and then puts L.GroupM_30 entries ahead. Remaining ties are
        // ordered by contribution descending, then by level descending.
        List<LPCValue> arrayList = GameUtil.SortLPCArray(groupMemberData.AsArray, delegate(LPCValue x, LPCValue y)
        {
            if (x.AsMapping["station"].AsString == L.GroupM_2)
            {
                return -1;
            }
            else if (y.AsMapping["station"].AsString == L.GroupM_3)
            {
                return 1;
            }
            else if (x.AsMapping["station"].AsString == L.GroupM_30)
            {
                return -1;
            }
            else if (y.AsMapping["station"].AsString == L.GroupM_30)
            {
                return 1;
            }
            else
            {
                int xContribution = 0;
                int yContribution = 0;

                // A member without a contribution entry counts as 0.
                if (x.AsMapping["contribution"] != null)
                    xContribution = x.AsMapping["contribution"].AsInt;
                if (y.AsMapping["contribution"] != null)
                    yContribution = y.AsMapping["contribution"].AsInt;

                if (xContribution > yContribution)
                {
                    return -1;
                }
                else if (yContribution > xContribution)
                {
                    return 1;
                }
                else
                {
                    if (x.AsMapping["level"].AsInt > y.AsMapping["level"].AsInt)
                    {
                        return -1;
                    }
                    else
                    {
                        return 1;
                    }
                }
            }
        }
        );

        // Splits the sorted list into two groups that each keep their order. Online members, plus
        // those with station L.GroupM_4 or L.GroupM_30 whatever their online flag, come before
        // everyone else.
        List<LPCValue> onlineList = new List<LPCValue>();
        List<LPCValue> offlineList = new List<LPCValue>();
        foreach (LPCValue v in arrayList)
        {
            if (v.AsMapping["online"].AsInt == 1 || v.AsMapping["station"].AsString == L.GroupM_4  || v.AsMapping["station"].AsString == L.GroupM_30)
            {
                onlineList.Add(v);
            }
            else
            {
                offlineList.Add(v);
            }
        }

        List<LPCValue> result = new List<LPCValue>();
        result.AddRange(onlineList);
        result.AddRange(offlineList);

        // result is empty only when there are no members; in that case the empty sorted list is
        // returned instead.
        if (result != null && result.Count > 0)
        {
            return result;
        }
        return arrayList;
    }

    public static string GetGroupMemberJob(LPCValue v)
    {
        if (v == null || !v.IsMapping || !v.AsMapping.ContainsKey("station"))
        {
            return string.Empty;
        }
        return v.AsMapping["station"].AsString;
    }

    public static void SetGroupRequestList(LPCValue v)
    {
        groupRequestList = v;
    }

    public static List<LPCValue> GetGroupRequestList()
    {
        if (groupRequestList == null)
        {
            return null;
        }

        // Copies the request array's values into a new list, so adding to or removing from the
        // returned list does not change the cache.
        List<LPCValue> requestList = new List<LPCValue>();
        requestList.AddRange(groupRequestList.AsMapping["request"].AsArray.Values);

        return requestList;
    }

    public static void SetRequestInfo(LPCValue v)
    {
        // A null address is not stored. Repeated addresses overwrite the earlier entry, so the
        // count is of distinct addresses.
        string ip = v.AsMapping["address"].AsString;
        if (ip != null)
        {
            requestInfo[ip] = v;
        }
    }

    public static LPCValue GetRequestInfo(string key)
    {
        // Returns null for an unknown key instead of throwing.
        if (!requestInfo.ContainsKey(key))
        {
            return null;
        }
        return requestInfo[key];
    }

    public static int GetRequestInfoCount()
    {
        if (requestInfo == null || requestInfo.Count <= 0)
        {
            return 0;
        }
        return requestInfo.Count;
    }

    public static bool IsShowRequestHint()
    {
        // True when the user is an official with an incoming request, or when any request info is
        // cached, and only while IsRequestCheck is false.
        return (GetMyGroupRequest()  ||  (GetRequestInfoCount() > 0) ) && (!IsRequestCheck);
    }


    public static void DeleteRequestList(string address)
    {
        if (groupRequestList == null)
        {
            return;
        }

        // Removes the first entry whose domain_address matches and stops, so at most one entry is
        // removed per call. Returning right after RemoveAt avoids walking the shifted indices.
        LPCArray valueArray = groupRequestList.AsMapping["request"].AsArray;
        for (int i = 0; i < valueArray.Count; ++i)
        {
            if (valueArray[i].AsMapping["domain_address"].AsString == address)
            {
                valueArray.RemoveAt(i);
                return;
            }
        }
    }

    public static LPCValue GetGangRelations()
    {
        if (ME.user.dbase.Query("gang_relations") == null)
        {
            return null;
        }
        // Reads the entry stored under key 101 of the gang_relations mapping. IsInGroup treats a
        // null result as not being in a group.
        return ME.user.dbase.Query("gang_relations").AsMapping[101];
    }

    public static bool IsInGroup()
    {
        return GetGangRelations() != null;
    }

    public static LPCValue GetMyGroupInfo()
    {
        return ME.user.dbase.Query("my_group_info");
    }

    public static bool GetMyGroupRequest()
    {
        // Only officials, as decided by IsGroupOfficial, count a non-empty from_address in
        // my_group_info as a pending request.
        if (IsGroupOfficial())
        {
            LPCValue myGroupInfo = GetMyGroupInfo();
            if (myGroupInfo == null || !myGroupInfo.IsMapping || !myGroupInfo.AsMapping.ContainsKey("from_address"))
            {
                return false;
            }
            return myGroupInfo.AsMapping["from_address"].AsString.Length > 0;
        }
        return false;
    }

    public static bool IsGroupLeader()
    {
        LPCValue myGroupInfo = GetMyGroupInfo();
        if (myGroupInfo == null || !myGroupInfo.IsMapping || !myGroupInfo.AsMapping.ContainsKey("station"))
        {
            return false;
        }
        // The leader check accepts only L.GroupM_5, while IsGroupOfficial also accepts
        // L.GroupM_30.
        return myGroupInfo.AsMapping["station"].AsString == L.GroupM_5;
    }

    public static bool IsGroupOfficial()
    {
        LPCValue myGroupInfo = GetMyGroupInfo();
        if (myGroupInfo == null || !myGroupInfo.IsMapping || !myGroupInfo.AsMapping.ContainsKey("station"))
        {
            return false;
        }
        return myGroupInfo.AsMapping["station"].AsString == L.GroupM_5 || myGroupInfo.AsMapping["station"].AsString == L.GroupM_30;
    }

    public static int GetGroupMaxMember(int level)
    {
        // Capacity for a level comes from the GET_GANG_MAX_AMOUNT script formula, not from the
        // cached max_count.
        return ScriptM.Formula<int>("GET_GANG_MAX_AMOUNT", level);
    }

    public static int GetMyGroupMaxMember()
    {
        LPCValue myGroupInfo = GetGroupInfoData();
        // Falls back to 20 when group info is missing or has no max_count field.
        if (myGroupInfo == null || !myGroupInfo.AsMapping.ContainsKey("max_count"))
        {
            return 20;
        }
        return myGroupInfo.AsMapping["max_count"].AsInt;
    }

    public static List<string> GetGroupDesc()
    {
        List<string> descList = new List<string>();

        LPCValue myGroupInfo = GetMyGroupInfo();
        // Returns an empty list unless the user's my_group_info is a non-empty mapping and group
        // info has been loaded.
        if (myGroupInfo == null || !myGroupInfo.IsMapping || myGroupInfo.AsMapping.Count == 0 || groupInfoData == null)
        {
            return descList;
        }

        LPCValue value = GetGroupInfoData();
        if (value == null)
        {
            return descList;
        }

        // Colour tags are passed as format arguments, so each localized format string decides
        // where they appear. The owner name stays empty until the member list has been loaded.
        descList.Add(string.Format(L.GroupM_6, "[ffc75a]", "[d9d9d9]", value.AsMapping["name"].AsString, GetGroupOwnerName()));
        descList.Add(string.Format(L.GroupM_7, "[ffc75a]", "[d9d9d9]", value.AsMapping["level"].AsInt));
        // Shows the cached amount against the formula capacity for the group's level.
        descList.Add(string.Format(L.GroupM_8, "[ffc75a]", "[d9d9d9]", value.AsMapping["amount"].AsInt, GetGroupMaxMember(value.AsMapping["level"].AsInt)));
        descList.Add(string.Format(L.GroupM_9, "[ffc75a]", "[df624d]", string.Empty));
        descList.Add(string.Format(L.GroupM_10, "[ffc75a]", "[df624d]", value.AsMapping["affiche"] != null ? value.AsMapping["affiche"].AsString : string.Empty));
        if (myGroupInfo.IsMapping)
        {
            descList.Add(string.Format(L.GroupM_11, "[ffc75a]", "[46bfb8]", myGroupInfo.AsMapping["station"] != null ? myGroupInfo.AsMapping["station"].AsString : string.Empty));
            descList.Add(string.Format(L.GroupM_12, "[ffc75a]", "[46bfb8]", myGroupInfo.AsMapping["contribution"] != null ? myGroupInfo.AsMapping["contribution"].AsInt : 0));
        }

        return descList;
    }

    /// <summary>
    /// Scans the cached member array for the first entry whose station equals L.GroupM_13 and
    /// returns that member's name.
    /// </summary>
    private static string GetGroupOwnerName()
    {
        if (groupMemberData == null)
        {
            return string.Empty;
        }

        LPCValue valueArray = groupMemberData;
        if (valueArray == null)
        {
            return string.Empty;
        }

        for (int i = 0; i < valueArray.AsArray.Count; ++i)
        {
            if (valueArray.AsArray[i].AsMapping["station"].AsString == L.GroupM_13)
            {
                return valueArray.AsArray[i].AsMapping["name"].AsString;
            }
        }

        return string.Empty;
    }

    public static string GetSkillName(int id)
    {
        IRow row = GameConfig_gang_camp.instance.FindByKey("id", id);
        if (row != null)
        {
            return row.Query<string>("name");
        }

        return string.Empty;
    }

    public static int GetSkillIcon(int id)
    {
        IRow row = GameConfig_gang_camp.instance.FindByKey("id", id);
        if (row != null)
        {
            return row.Query<int>("icon");
        }

        return 0;
    }

    public static int GetSkillLevel(int id)
    {
        // Reads the learned level from the user's camp_skills mapping by id; an unlearned skill
        // gives 0.
        LPCValue skills = ME.user.Query<LPCValue>("camp_skills");
        if (skills != null && skills.AsMapping != null && skills.AsMapping[id] != null)
        {
            return skills.AsMapping[id].AsInt;
        }

        return 0;
    }

    /// <summary>
    /// Adds up equipment bonuses for one skill. For each carried item in a BaggageEquipContainer
    /// position, it reads the "props" of the Enchase remould data. Each three-element entry whose
    /// third value equals id adds its second value. Example: entries {x, 2, id} and {x, 3, id} give
    /// 5.
    /// </summary>
    public static int GetSkillAddLevel(int id)
    {
        int level = 0;
        Logic.Container container = Rid.FindObjectByRid(ME.GetRid()) as Logic.Container;
        foreach (string pos in BaggageEquipContainer.pos2type.Keys)
        {
            Logic.Property p = container.baggage.GetCarryByPos(pos);
            if (p != null)
            {
                LPCMapping remouldProps = PropM.GetRemouldProps(p.dbase.QueryEntireDbase(), "Enchase");
                if (remouldProps == null)
                {
                    continue;
                }
                LPCValue props = remouldProps["props"];
                if (props == null)
                {
                    continue;
                }
                foreach (LPCValue v in props.AsArray.Values)
                {
                    if (v == null || !v.IsArray || v.AsArray.Count != 3)
                    {
                        continue;
                    }
                    if (v.AsArray[2].AsInt != id)
                    {
                        continue;
                    }
                    level = level + v.AsArray[1].AsInt;
                }
            }
        }
        // The bonus is reported as 0 unless the base skill has been learned.
        if (GetSkillLevel(id) <= 0)
        {
            level = 0;
        }
        return level;
    }

    public static int GetSkillMaxLevel(int id)
    {
        IRow row = GameConfig_gang_camp.instance.FindByKey("id", id);
        if (row != null)
        {
            return row.Query<int>("max_level");
        }

        return 0;
    }

    public static string GetSkillDesc(int id)
    {
        IRow row = GameConfig_gang_camp.instance.FindByKey("id", id);
        if (row != null)
        {
            return row.Query<string>("desc_script");
        }

        return string.Empty;
    }

    public static string GetShopItemName(int id)
    {
        IRow row = GameConfig_gang_stall.FindById(id);
        if (row == null)
        {
            return string.Empty;
        }

        return row.Query<string>("name");
    }

    public static string GetShopItemIcon(int id)
    {
        IRow row = GameConfig_gang_stall.FindById(id);
        if (row == null)
        {
            return null;
        }

        return row.Query<int>("icon").ToString();
    }

    /// <summary>
    /// Returns -1 for an unknown id and 0 for a property this switch does not handle. Otherwise the
    /// price is an entry of a COST table chosen by how many purchases are already recorded in the
    /// user's gang_stall mapping.
    /// </summary>
    public static int GetShopItemPrice(int id)
    {
        IRow row = GameConfig_gang_stall.FindById(id);
        if (row == null)
        {
            return -1;
        }

        LPCValue shop = ME.user.Query<LPCValue>("gang_stall");
        int price = 0;
        List<int> priceList = new List<int>();
        switch (row.Query<string>("property"))
        {
            case "max_vigor":
                for (int i = 0; i < COST.BUY_ENERGY_LIMIT_COST_ALLIES_COIN.Length; i++)
                {
                    priceList.Add(COST.BUY_ENERGY_LIMIT_COST_ALLIES_COIN[i]);
                }
                if (shop.IsMapping && shop.AsMapping.ContainsKey("max_vigor"))
                {
                    // Every 5 purchases of max_vigor move to the next price tier, capped at index
                    // 9. Example: 23 purchases give 23 / 5 = 4, so priceList[4]; 60 purchases give
                    // 12, capped to 9.
                    int num = Mathf.Min(9, shop.AsMapping["max_vigor"].AsInt / 5);
                    price = priceList[num];
                }
                else
                {
                    price = priceList[0];
                }
                break;

            case "max_baggage_size":
                for (int i = 0; i < COST.BUY_BAGGAGE_LIMIT_COST_ALLIES_COIN.Length; i++)
                {
                    priceList.Add(COST.BUY_BAGGAGE_LIMIT_COST_ALLIES_COIN[i]);
                }
                if (shop.IsMapping && shop.AsMapping.ContainsKey("max_baggage_size"))
                {
                    // Baggage tiers change every 4 purchases, also capped at index 9.
                    int num = Mathf.Min(9, shop.AsMapping["max_baggage_size"].AsInt / 4);
                    price = priceList[num];
                }
                else
                {
                    price = priceList[0];
                }
                break;

            case "max_pet_size":
                for (int i = 0; i < COST.BUY_PET_LIMIT_COST_ALLIES_COIN.Length; i++)
                {
                    priceList.Add(COST.BUY_PET_LIMIT_COST_ALLIES_COIN[i]);
                }
                if (shop.IsMapping && shop.AsMapping.ContainsKey("max_pet_size"))
                {
                    // Pet and lineage prices use the purchase count directly as the index, capped
                    // at 8 here and for the low lineage, and at 6 for the high lineage.
                    int num = Mathf.Min(8, shop.AsMapping["max_pet_size"].AsInt);
                    price = priceList[num];
                }
                else
                {
                    price = priceList[0];
                }
                break;

            case "max_lo_lineage_level":
                for (int i = 0; i < COST.BUY_BASE_LINEAGE_LIMIT_COST_ALLIES_COIN.Length; i++)
                {
                    priceList.Add(COST.BUY_BASE_LINEAGE_LIMIT_COST_ALLIES_COIN[i]);
                }
                if (shop.IsMapping && shop.AsMapping.ContainsKey("max_lo_lineage_level"))
                {
                    int num = Mathf.Min(8, shop.AsMapping["max_lo_lineage_level"].AsInt);
                    price = priceList[num];
                }
                else
                {
                    price = priceList[0];
                }
                break;

            case "max_hi_lineage_level":
                for (int i = 0; i < COST.BUY_ADVANCE_LINEAGE_LIMIT_COST_ALLIES_COIN.Length; i++)
                {
                    priceList.Add(COST.BUY_ADVANCE_LINEAGE_LIMIT_COST_ALLIES_COIN[i]);
                }
                if (shop.IsMapping && shop.AsMapping.ContainsKey("max_hi_lineage_level"))
                {
                    int num = Mathf.Min(6, shop.AsMapping["max_hi_lineage_level"].AsInt);
                    price = priceList[num];
                }
                else
                {
                    price = priceList[0];
                }
                break;
        }

        return price;
    }

    public static List<string> GetShopItemDesc(int id)
    {
        // Returns null for an unknown id and an empty list for an unhandled property. Each case
        // adds a title line and a progress line of current purchases against the level-based
        // total.
        List<string> descList = new List<string>();
        IRow row = GameConfig_gang_stall.FindById(id);
        if (row == null)
        {
            return null;
        }
        string attr = row.Query<string>("property");
        LPCValue item = ME.user.Query<LPCValue>("lineage");
        List<int> lineageIds = new List<int>();
        // Keeps only lineage ids for which GetLineageCanExtract returns 0, then sorts them by
        // rarity ascending and by id ascending within the same rarity.
        foreach (int lineId in item.AsMapping.Keys)
        {
            if (LineageM.GetLineageCanExtract(lineId) == 0)
            {
                lineageIds.Add(lineId);
            }
        }
        lineageIds.Sort(delegate(int x, int y)
        {
            int a = LineageM.GetLineageRarity(x);
            int b = LineageM.GetLineageRarity(y);
            if (a < b)
            {
                return -1;
            }
            else if (a > b)
            {
                return 1;
            }
            else
            {
                if (x < y)
                {
                    return -1;
                }
                else
                {
                    return 1;
                }
            }
        }
        );
        switch (attr)
        {
            case "max_vigor":
                descList.Add("[ffc75a]" + L.GroupM_14);
                descList.Add(string.Format(L.GroupM_15, "[8e8e8e]", GetShopItemCount(id).ToString(), GetShopItemTotal(id).ToString()));
                break;

            case "max_baggage_size":
                descList.Add("[ffc75a]" + L.GroupM_16);
                descList.Add(string.Format(L.GroupM_17, "[8e8e8e]", GetShopItemCount(id).ToString(), GetShopItemTotal(id).ToString()));
                break;

            case "max_pet_size":
                descList.Add("[ffc75a]" + L.GroupM_18);
                descList.Add(string.Format(L.GroupM_19, "[8e8e8e]", GetShopItemCount(id).ToString(), GetShopItemTotal(id).ToString()));
                break;

            case "max_lo_lineage_level":
                // The low lineage item names the first sorted id, which has the lowest rarity; the
                // high lineage item below names the last one. Both use an empty name when no id
                // qualified.
                descList.Add(string.Format(L.GroupM_20, "[ffc75a]", lineageIds.Count > 0 ? LineageM.GetLineageName(lineageIds[0]) : string.Empty));
                descList.Add(string.Format(L.GroupM_21, "[8e8e8e]", GetShopItemCount(id).ToString(), GetShopItemTotal(id).ToString(), lineageIds.Count > 0 ? LineageM.GetLineageName(lineageIds[0]) : string.Empty));
                break;

            case "max_hi_lineage_level":
                descList.Add(string.Format(L.GroupM_22, "[ffc75a]", lineageIds.Count > 0 ? LineageM.GetLineageName(lineageIds[lineageIds.Count - 1]) : string.Empty));
                descList.Add(string.Format(L.GroupM_23, "[8e8e8e]", GetShopItemCount(id).ToString(), GetShopItemTotal(id).ToString(), lineageIds.Count > 0 ? LineageM.GetLineageName(lineageIds[lineageIds.Count - 1]) : string.Empty));
                break;
        }
        return descList;
    }

    public static int GetShopItemCount(int id)
    {
        // Returns the number of purchases recorded in gang_stall for the row's property. It gives
        // 0 when that key is absent and -1 for an unknown id.
        IRow row = GameConfig_gang_stall.FindById(id);
        if (row == null)
        {
            return -1;
        }

        int count = 0;
        string itemType = row.Query<string>("property");
        LPCValue value = ME.user.Query<LPCValue>("gang_stall");
        switch (itemType)
        {
            case "max_vigor":
                if (value.IsMapping && value.AsMapping.ContainsKey("max_vigor"))
                {
                    count = value.AsMapping["max_vigor"].AsInt;
                }
                break;

            case "max_baggage_size":
                if (value.IsMapping && value.AsMapping.ContainsKey("max_baggage_size"))
                {
                    count = value.AsMapping["max_baggage_size"].AsInt;
                }
                break;

            case "max_pet_size":
                if (value.IsMapping && value.AsMapping.ContainsKey("max_pet_size"))
                {
                    count = value.AsMapping["max_pet_size"].AsInt;
                }
                break;

            case "max_lo_lineage_level":
                if (value.IsMapping && value.AsMapping.ContainsKey("max_lo_lineage_level"))
                {
                    count = value.AsMapping["max_lo_lineage_level"].AsInt;
                }
                break;

            case "max_hi_lineage_level":
                if (value.IsMapping && value.AsMapping.ContainsKey("max_hi_lineage_level"))
                {
                    count = value.AsMapping["max_hi_lineage_level"].AsInt;
                }
                break;
        }

        return count;
    }

    public static int GetShopItemTotal(int id)
    {
        IRow row = GameConfig_gang_stall.FindById(id);
        if (row == null)
        {
            return -1;
        }

        // The purchase limit grows with group level and is never below 0. Example: at level 3 the
        // limits are vigor 15, baggage 12, pet 2, low lineage 2 and high lineage 0. With no group
        // info loaded the level is 0, so every limit is 0.
        int total = 0;
        string attr = row.Query<string>("property");
        switch (attr)
        {
            case "max_vigor":
                total = Mathf.Max(0, GetGroupLevel() * 5);
                break;

            case "max_baggage_size":
                total = Mathf.Max(0, GetGroupLevel() * 4);
                break;

            case "max_pet_size":
                total = Mathf.Max(0, GetGroupLevel() - 1);
                break;

            case "max_lo_lineage_level":
                total = Mathf.Max(0, GetGroupLevel() - 1);
                break;

            case "max_hi_lineage_level":
                total = Mathf.Max(0, GetGroupLevel() - 3);
                break;
        }

        return total;
    }

    public static string GetShopDialogDesc(int id)
    {
        IRow row = GameConfig_gang_stall.FindById(id);
        if (row == null)
        {
            return null;
        }

        // Builds the purchase confirmation text. The price comes first in the format arguments,
        // followed by the colour tags. Lineage names are chosen as in GetShopItemDesc.
        string strDialog = string.Empty;
        string attr = row.Query<string>("property");
        LPCValue lineage = ME.user.Query<LPCValue>("lineage");
        List<int> lineageIds = new List<int>();
        foreach (int lineId in lineage.AsMapping.Keys)
        {
            if (LineageM.GetLineageCanExtract(lineId) == 0)
            {
                lineageIds.Add(lineId);
            }
        }
        lineageIds.Sort(delegate(int x, int y)
        {
            int a = LineageM.GetLineageRarity(x);
            int b = LineageM.GetLineageRarity(y);
            if (a < b)
            {
                return -1;
            }
            else if (a > b)
            {
                return 1;
            }
            else
            {
                if (x < y)
                {
                    return -1;
                }
                else
                {
                    return 1;
                }
            }
        }
        );
        switch (attr)
        {
            case "max_vigor":
                strDialog = string.Format(L.GroupM_24, GetShopItemPrice(id), "[ffc75a]", "[d9d9d9]");
                break;

            case "max_baggage_size":
                strDialog = string.Format(L.GroupM_25, GetShopItemPrice(id), "[ffc75a]", "[d9d9d9]");
                break;

            case "max_pet_size":
                strDialog = string.Format(L.GroupM_26, GetShopItemPrice(id), "[ffc75a]", "[d9d9d9]");
                break;

            case "max_lo_lineage_level":
                strDialog = string.Format(L.GroupM_27, GetShopItemPrice(id), "[ffc75a]", "[d9d9d9]", lineageIds.Count > 0 ? LineageM.GetLineageName(lineageIds[0]) : string.Empty);
                break;

            case "max_hi_lineage_level":
                strDialog = string.Format(L.GroupM_28, GetShopItemPrice(id), "[ffc75a]", "[d9d9d9]", lineageIds.Count > 0 ? LineageM.GetLineageName(lineageIds[lineageIds.Count - 1]) : string.Empty);
                break;
        }

        return strDialog;
    }

    public static int GetHumanInvadeMaxStep()
    {
        // The highest step is the row count of the human_invade table.
        return GameConfig_human_invade.instance.Count;
    }

    public static int GetMonsterLevel(int stepId)
    {
        IRow row = GameConfig_human_invade.instance.FindByKey("step", stepId);
        if (row == null)
        {
            return 0;
        }

        return row.Query<int>("level");
    }

    public static IRow GetStepData(int stepId)
    {
        // Returns null when no row has this step.
        return GameConfig_human_invade.instance.FindByKey("step", stepId);
    }

    public static string GetStepDesc(int stepId)
    {
        IRow row = GameConfig_human_invade.instance.FindByKey("step", stepId);
        if (row == null)
        {
            return string.Empty;
        }

        return string.Format(L.GroupM_29, row.Query<string>("name"), row.Query<int>("level"));
    }
}
