/*
 * Shows one operational activity: its title, description, banner image, countdown and a list of up
 * to six reward items, all looked up by activityID. SetData must set activityID before the
 * deferred body of Start runs. Start loads the image, fills the labels, starts a countdown
 * repeating every 0.1 s and highlights items, then registers a dbase trigger on "op_activity" and
 * a done hook on "msg_op_activity_time". Both are keyed by this GameObject's instance ID, and
 * OnDestroy removes them with the same key. GetRewardData first rebuilds itemsDesc through
 * GetItemDesc, then joins each entry with header text and an icon id. Picking an item sets
 * selectedID, which refreshes the reward button, and GetReward sends the fetch command with that
 * index.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using Util;
using Logic.LPC;

public class OpActivityPanel : ActivityPanel
{
	public UILabel title;
	public UILabel label1;
	public UILabel label2;
    public UILabel label3;
	/// <summary>
	/// Key into every ActivityM lookup and config mapping used by this panel; stays 0 unless
	/// SetData is called.
	/// </summary>
	int activityID;
	/// <summary>
	/// Index of the selected reward item in items and in the activity data; -1 means nothing is
	/// selected.
	/// </summary>
	int _selectedID = -1;
    /// <summary>
    /// Caps how many data entries are turned into items, descriptions and reward rows, even if
    /// GetData returns more.
    /// </summary>
    const int MAX_REWARD_NUM = 6;

    /// <summary>
    /// Holds one description string per item index, in the same order as GetData. GetRewardData
    /// reads it by index, so GetItemDesc must fill it first.
    /// </summary>
    List<string> itemsDesc = new List<string>();

    /// <summary>
    /// Writing through this property also recalculates the reward button. Code that must not
    /// refresh the button writes _selectedID directly.
    /// </summary>
    int selectedID
    {
        get { return _selectedID; }
        set
        {
            _selectedID = value;
            UpdateRewardBtn();
        }
    }

    void Start()
    {
        Scheduler.Call(() =>
        {
            InitImage();
            InitLabels();
            UpdateItems();
            // Keyed by the instance ID string, so OnDestroy's RemoveTriggerField drops only this
            // panel's registration. The callback fires when the "op_activity" field changes.
            Logic.ME.user.dbase.RegisterTriggerField(this.gameObject.GetInstanceID().ToString()
                , new string[] { "op_activity" }
                , new Task((para, list) =>
            {
                // While the panel is inactive in the hierarchy, trigger callbacks do nothing.
                if (this.gameObject.activeInHierarchy)
                {
                    UpdateHint();
                    UpdateItems();
                    UpdateRewardBtn();
                    UpdateRewardDesc();
                }
            }));

            Logic.MsgM.RegisterDoneHook("msg_op_activity_time", this.gameObject.GetInstanceID().ToString(), (cmd, para) =>
            {
                if (this.gameObject.activeInHierarchy)
                {
                    UpdateTime();
                    // Once the activity is no longer running, the highlighted item is cleared.
                    // _selectedID keeps its value, but ItemSelected stops changing it and
                    // GetReward refuses to send.
                    if (!Logic.ActivityM.InOpActivity(activityID))
                        if (selectedItem != null)
                        {
                            selectedItem.SetSelected(false);
                            selectedItem = null;
                        }

                }
            });
        });


    }

    void OnDestroy()
    {
        Scheduler.Call(() =>
        {
            // The trigger is removed only while still in game. The done hook is removed in every
            // case.
            if (Logic.ME.isInGame)
            {
                Logic.ME.user.dbase.RemoveTriggerField(this.gameObject.GetInstanceID().ToString());
            }
            Logic.MsgM.RemoveDoneHook("msg_op_activity_time", this.gameObject.GetInstanceID().ToString());
        });

    }

    /// <summary>
    /// Call this before Start's scheduled setup runs, because InitLabels, UpdateTime and LoadImage
    /// all index config by this ID.
    /// </summary>
    public void SetData(int activityID)
    {
        this.activityID = activityID;
    }
    
    LPCArray GetData()
    {
        return Logic.ActivityM.GetData(activityID);
    }
    LPCValue GetRate()
    {
        return Logic.ActivityM.GetRate(activityID);
    }
	/// <summary>
	/// The panel config entry for activityID is an array: element 1 is the title, element 2 is
	/// label1's text, and element 3 (read by LoadImage) is the image URL. InvokeRepeating calls
	/// UpdateTime at once and then every 0.1 s.
	/// </summary>
	void InitLabels()
	{
        title.text = Logic.ActivityM.OpActivitysPanel.AsMapping[activityID].AsArray[1].AsString;
        label1.text = Logic.ActivityM.OpActivitysPanel.AsMapping[activityID].AsArray[2].AsString;
        InvokeRepeating("UpdateTime", 0, 0.1f);
	}
    /// <summary>
    /// The remaining time comes from element 1 of the activity's time config, through GetTimeSpan.
    /// For a span of 1 day 3 h 5 m 9 s the first branch shows (int)TotalHours 27, "05", "09",
    /// because Hours alone would give only 3. Under a day, Hours is printed two-digit. Only a
    /// negative Seconds component reaches the last branch, which shows OpActivityPanel_92.
    /// </summary>
    void UpdateTime()
    {
        TimeSpan ts = Logic.GameUtil.GetTimeSpan(Logic.ActivityM.OpActivitysTime.AsMapping[activityID].AsArray[1].AsInt);

        if (ts.Days >= 1)
        {
            label3.text = string.Format("[ffc75a]" + L.OpActivityPanel_91, (int)ts.TotalHours, ts.Minutes.ToString("D2"), ts.Seconds.ToString("D2"));
        }
        else if (ts.Hours >= 1)
        {
            label3.text = string.Format("[ffc75a]" + L.OpActivityPanel_91, ts.Hours.ToString("D2"), ts.Minutes.ToString("D2"), ts.Seconds.ToString("D2")); 
        }
        else if (ts.Seconds >= 0)
        {
            label3.text = string.Format("[ffc75a]" + L.OpActivityPanel_91, ts.Hours.ToString("D2"), ts.Minutes.ToString("D2"), ts.Seconds.ToString("D2")); 
        }
        else
        {
            label3.text = L.OpActivityPanel_92;
        }
    }

    /// <summary>
    /// Downloads the texture from the configured URL, yielding once per frame until the request is
    /// done. If the download succeeds and the image widget still exists, the texture is applied.
    /// Otherwise base.InitImage is called, not this class's override, so the download is not
    /// restarted.
    /// </summary>
    IEnumerator LoadImage()
    {
        var www = new WWW(Logic.ActivityM.OpActivitysPanel.AsMapping[activityID].AsArray[3].AsString);
        while (www != null && !www.isDone)
            yield return null;

        if (image != null)
        {
            if (String.IsNullOrEmpty(www.error) && www.texture != null)
            {
                image.mainTexture = www.texture;
            }
            else
            {
                base.InitImage();
            }
        }
    }

    /// <summary>
    /// Each shown item either gets the highlight effect, when UpdateItem is true, or has the effect
    /// removed and its completed mark set from IsBonusItem. Items in the highlighted branch do not
    /// get SetCompleted called. items must hold at least min(6, data count) entries.
    /// </summary>
    void UpdateItems()
    {
        for (int i = 0; i < Mathf.Min(MAX_REWARD_NUM, GetData().Count); i++)
        {
            if (UpdateItem(i))
            {
                EffectHintTool.Get(items[i].gameObject).AttachEffectAsScale("EffectPrefabs/ef_ui_008_2", items[i].transform, new Vector3(0.5f, 0.5f, 0.5f));
            }
            else
            {
                // Detaches only when an EffectHintTool component is already on the item.
                if (items[i].gameObject.GetComponent<EffectHintTool>() != null)
                {
                    EffectHintTool.Get(items[i].gameObject).DetachEffect();
                }
                items[i].SetCompleted(IsBonusItem(i));
            }
        }
    }

    /// <summary>
    /// Returns ActivityM's status for one item and changes nothing itself. True means the item gets
    /// highlighted and, when selected, enables the reward button.
    /// </summary>
    bool UpdateItem(int itemIndex)
    {
        return Logic.ActivityM.GetItemStatus(activityID, itemIndex);
    }

    bool IsBonusItem(int itemIndex)
    {
        return Logic.ActivityM.IsBonusItem(activityID, itemIndex);
    }

    /// <summary>
    /// Rebuilds itemsDesc from scratch so that index i always describes data item i. Each condition
    /// whose type has a type2Desc format adds a grey line formatted with {0}=progress, {1}=p1,
    /// {2}=p2, {3}=progressCompare. After that, every known bonus adds a gold line. The first line
    /// of an item is added to the list, and later lines are appended to it with a newline.
    /// </summary>
    void GetItemDesc()
    {
        itemsDesc = new List<string>();
        for (int i = 0; i < Mathf.Min(MAX_REWARD_NUM, GetData().Count); i++)
        {
            LPCValue condVal = GetData()[i].AsMapping["cond"];
            // With no usable conditions the item gets an empty description, and `continue` also
            // skips its bonus lines.
            if (condVal == null || !condVal.IsArray || condVal.AsArray.Count <= 0)
            {
                itemsDesc.Add(string.Empty);
                continue;
            }

            LPCArray progressVal = LPCValueFactory.CreateArray().AsArray;
            // Progress is the rate's "progress" array at index i, holding one value per condition.
            // Any missing or non-array level falls back to an empty array, so every condition then
            // reads progress 0.
            if (GetRate().AsMapping["progress"] == null
                || !GetRate().AsMapping["progress"].IsArray
                || GetRate().AsMapping["progress"].AsArray.Count <= i
                || GetRate().AsMapping["progress"].AsArray[i] == null
                || !GetRate().AsMapping["progress"].AsArray[i].IsArray)
                progressVal = LPCValueFactory.CreateArray().AsArray;
            else
                progressVal = GetRate().AsMapping["progress"].AsArray[i].AsArray;

            for (int j = 0; j < condVal.AsArray.Count; j++)
            {
                // A missing or non-string type becomes empty, p2 defaults to empty and p1 defaults
                // to 0. These defaults let the chain below run without null checks.
                string type = condVal.AsArray[j].AsMapping["type"] != null && condVal.AsArray[j].AsMapping["type"].IsString ? condVal.AsArray[j].AsMapping["type"].AsString : string.Empty;
                type = type.Trim();

                string p2 = condVal.AsArray[j].AsMapping["p2"] != null && condVal.AsArray[j].AsMapping["p2"].IsString ? condVal.AsArray[j].AsMapping["p2"].AsString : string.Empty;
                int numP1 = condVal.AsArray[j].AsMapping["p1"] != null && condVal.AsArray[j].AsMapping["p1"].IsInt ? condVal.AsArray[j].AsMapping["p1"].AsInt : 0;
                string p1 = numP1.ToString();
                int pprogress = 0;
                if (j < progressVal.Count)
                    pprogress = progressVal[j].AsInt;
                string progress = pprogress.ToString();
                string progressCompare = string.Empty;

                // The progress value is appended to the format key, so progress 1 selects
                // "mainline_cp1". The chapter display name, or the raw p2 if it has none, goes
                // into {3}, and {0} and {1} are blanked.
                if (type == "mainline_cp")                                      //主线通关特殊处理
                {
                    if (!String.IsNullOrEmpty(Logic.InstanceM.GetChapterCnName(p2)))
                        progressCompare = Logic.InstanceM.GetChapterCnName(p2);
                    else
                        progressCompare = p2;
                    type += progress;
                    p1 = string.Empty;
                    progress = string.Empty;
                }
                else if (type == "money")                                       //金币来源特殊处理
                {
                    if (!string.IsNullOrEmpty(p2) && Logic.ActivityM.money2Source.ContainsKey(p2))
                        p2 =L.OpActivityPanel_93 + Logic.ActivityM.money2Source[p2];
                }
                else if (type == "gem")                                         //元宝来源特殊处理
                {
                    if (!string.IsNullOrEmpty(p2) && Logic.ActivityM.gem2Source.ContainsKey(p2))
                        p2 = L.OpActivityPanel_93 + Logic.ActivityM.gem2Source[p2];

                    // A p3 of 1 switches to the "gem1" format and puts pprogress / numP1 into {3}
                    // using integer division, so 250 and 100 give "2". numP1 must be nonzero on
                    // this path.
                    if (condVal.AsArray[j].AsMapping["p3"] != null && condVal.AsArray[j].AsMapping["p3"].AsInt == 1)
                    {
                        type +="1";             //获取元宝类型(返现型)
                        progressCompare = (pprogress / numP1).ToString();
                    }
                }
                else if (type == "relation_level" && numP1 == 1)                //好友特殊处理
                {
                    // Only p1 equal to 1 switches to its own key, "relation_level1".
                    type += p1;
                }
                else if (type == "abyss")                                       //破穴特殊处理
                {
                    if (pprogress < numP1)
                        progressCompare = L.OpActivityPanel_95;

                    // Turns a flat stage number into group-position with six per group. numP1 14
                    // gives (13/6)+1 = 3 and (13%6)+1 = 2, so "3-2".
                    p2 = string.Format("{0}-{1}",
                        (numP1 - 1) / 6 + 1,
                        (numP1 - 1) % 6 + 1);
                }
                else if (type == "moor_instance")                               //被NPC挑战特殊处理
                {
                    if (pprogress == 0)
                        progressCompare = L.OpActivityPanel_95;
                }
                else if (type == "cost_money")                                  //花费金币特殊处理
                {
                    if (pprogress < numP1)
                        progressCompare = L.OpActivityPanel_96;
                }
                else if (type == "cost_gem")                                    //花费元宝特殊处理
                {
                    if (pprogress < numP1)
                        progressCompare = L.OpActivityPanel_97;
                }
                else if (type == "charge_bonus")                                //充值返现部分
                {
                    // p2 is read again here as an int; when it equals 1 the key becomes
                    // "charge_bonus1" and {2} shows pprogress / numP1. numP1 must be nonzero on
                    // this path.
                    if (condVal.AsArray[j].AsMapping["p2"] != null && condVal.AsArray[j].AsMapping["p2"].AsInt == 1)
                    {
                        type +="1";
                        p2 = (pprogress / numP1).ToString();
                    }
                }
                else if (type == "single_charge")                               //单笔充值返现部分
                {
                    if (condVal.AsArray[j].AsMapping["p2"] != null && condVal.AsArray[j].AsMapping["p2"].AsInt == 1)
                    {
                        type += "1";
                        p2 = (pprogress / numP1).ToString();
                    }
                }
                else if (type == "totem_level")                                 //图腾激活特殊处理
                {
                    // A known position key is replaced by its pos2type value; "all" selects the
                    // "totem_level_all" format instead.
                    if (Logic.EquipM.pos2type.ContainsKey(p2))
                    {
                        p2 = Logic.EquipM.pos2type[p2].ToString();
                    }
                    else if (!string.IsNullOrEmpty(p2) && p2.Equals("all"))
                    {
                        type += "_all";
                    }
                }
                else if (type == "have_pet")                                    //拥有指定使魔
                {
                    try
                    {
                        // p2 must parse as an int id. If Convert.ToInt32 or the query throws, the
                        // error is logged and p2 and progressCompare keep their earlier values.
                        p2 = Logic.PropertyM.BasicQuery(Convert.ToInt32(p2), "name").AsString;
                        if (pprogress < numP1)
                            progressCompare = L.OpActivityPanel_95;
                    }
                    catch
                    {
                        Debug.LogError("类型 have_pet(拥有指定使魔)： p2 的数据不是正确的格式");
                    }
                }
                else if (type == "pet_star")
                {
                    // Uses the raw LPCValue's ToString, so a non-string p2 still shows up.
                    p2 = condVal.AsArray[j].AsMapping["p2"].ToString();
                }

                if (Logic.ActivityM.type2Desc.ContainsKey(type))
                {
                    if (itemsDesc.Count > i)
                    {
                        itemsDesc[i] += "\n[d9d9d9]" + string.Format(Logic.ActivityM.type2Desc[type].ToString(),
                            progress, p1, p2, progressCompare);
                    }
                    else
                    {
                        itemsDesc.Add("[d9d9d9]" + string.Format(Logic.ActivityM.type2Desc[type].ToString(),
                            progress, p1, p2, progressCompare));
                    }
                }
            }
            if (GetData()[i].AsMapping["bonus"] != null && GetData()[i].AsMapping["bonus"].IsMapping)
            {
                // Bonus keys found in type2Reward are formatted with their int amount. "item"
                // lists each item by name and amount, and "pet" names the monster from class_id.
                // Items or pets without a name are skipped, and so are other keys.
                foreach (string k in GetData()[i].AsMapping["bonus"].AsMapping.Keys)//获取本奖励项的所有物品 bonus
                {
                    if (Logic.ActivityM.type2Reward.ContainsKey(k))
                    {
                        if (itemsDesc.Count > i)
                        {
                            itemsDesc[i] += "\n[ffc75a]" + string.Format(Logic.ActivityM.type2Reward[k].ToString(),
                            GetData()[i].AsMapping["bonus"].AsMapping[k].AsInt);
                        }
                        else
                        {
                            itemsDesc.Add("[ffc75a]" + string.Format(Logic.ActivityM.type2Reward[k].ToString(),
                            GetData()[i].AsMapping["bonus"].AsMapping[k].AsInt));
                        }
                    }
                    else if (!string.IsNullOrEmpty(k) && k.Equals("item"))
                    {
                        LPCValue items = GetData()[i].AsMapping["bonus"].AsMapping[k];
                        foreach (LPCValue item in items.AsArray.Values)
                        {
                            string name = Logic.ItemM.GetItemName(item.AsMapping);
                            if (String.IsNullOrEmpty(name))
                                continue;
                            if (itemsDesc.Count > i)
                            {
                                itemsDesc[i] += "\n[ffc75a]" + string.Format(L.OpActivityPanel_89, name, item.AsMapping["amount"].AsInt);
                            }
                            else
                            {
                                itemsDesc.Add("[ffc75a]" + string.Format(L.OpActivityPanel_89, name, item.AsMapping["amount"].AsInt));
                            }
                        }
                    }
                    else if (!string.IsNullOrEmpty(k) && k.Equals("pet"))
                    {
                        LPCMapping petMap = GetData()[i].AsMapping["bonus"].AsMapping[k].AsMapping;
                        int monsterId = petMap["class_id"].AsInt;
                        string petName = Logic.PropertyM.QueryMonsterBase(monsterId).Query("name",string.Empty);
                        if (string.IsNullOrEmpty(petName))
                            continue;
                        if (itemsDesc.Count > i)
                        {
                            itemsDesc[i] += "\n[ffc75a]" + string.Format(L.OpActivityPanel_90, petName);
                        }
                        else
                        {
                            itemsDesc.Add("[ffc75a]" + string.Format(L.OpActivityPanel_90, petName));
                        }
                    }
                }
            }
            // Pads with an empty string when nothing was added, keeping later indices aligned with
            // the data.
            if (itemsDesc.Count <= i)
                itemsDesc.Add(string.Empty);
        }
    }

    /// <summary>
    /// Starts LoadImage as a coroutine tied to this GameObject, and only when an image widget is
    /// set.
    /// </summary>
    protected override void InitImage()
    {
        if (image != null)
        {
            Coroutine.DispatchService(LoadImage(), this.gameObject);
        }
    }

    protected override void UpdateRewardBtn()
    {
        // The button is enabled only with a selection whose item status is true.
        EnableRewardBtn(_selectedID >= 0 && UpdateItem(_selectedID));
    }

    protected override void GetReward()
    {
        // Needs both a selection and a running activity; otherwise OpActivityPanel_94 is shown as
        // an alert.
        if (_selectedID >= 0 && Logic.ActivityM.InOpActivity(activityID))
        {
            Logic.Operation.CmdOpActivityFetchBonus.Go(activityID, _selectedID);
        }
        else
        {
            App.alart.Show(L.OpActivityPanel_94);
        }
    }

    public override void UpdateHint()
    {
        UpdateMenuHint(Logic.ActivityM.GetOpActivityMenuHintNum(activityID));
    }

    /// <summary>
    /// Returns an array of mappings with "desc" and "icon", one per shown data item. The desc is:
    /// the item's own desc, then remaining claims through OpActivityPanel_65 when above 0, a
    /// newline, then optional bonus_time and create_time lines, then itemsDesc[i]. The GetItemDesc
    /// call must come first because itemsDesc is indexed here.
    /// </summary>
    protected override LPCValue GetRewardData()
    {
        GetItemDesc();
        LPCValue items = LPCValueFactory.CreateArray();
        LPCValue item = LPCValueFactory.CreateMapping();
        for (int i = 0; i < Mathf.Min(MAX_REWARD_NUM, GetData().Count); i++)
        {
            string desc = "[ffc75a]" + (GetData()[i].AsMapping["desc"] != null && GetData()[i].AsMapping["desc"].IsString ? GetData()[i].AsMapping["desc"].AsString : string.Empty);
            int remainNum = Logic.ActivityM.RemainBonusNum(activityID, i);
            if (remainNum > 0)
                desc += string.Format(L.OpActivityPanel_65, remainNum);
            desc += "\n";
            if (GetData()[i].AsMapping.ContainsKey("bonus_time"))
            {
                string beginTime = GetData()[i].AsMapping["bonus_time"].AsString;
                if (!String.IsNullOrEmpty(beginTime))
                    desc += "[d9d9d9]" + string.Format(L.OpActivityPanel_28+"\n", Logic.GameUtil.TimeToString(beginTime,"m"));
            }
            if (GetData()[i].AsMapping.ContainsKey("create_time") && GetData()[i].AsMapping["create_time"].IsMapping)
            {
                // Passes 1 or 0 as {0}. With flag 0 it is 1 when the account's create_time is at
                // or before the configured time; with any other flag it is 1 when at or after. The
                // second argument is always 1.
                int flag = GetData()[i].AsMapping["create_time"].AsMapping["flag"].AsInt;
                string beginTime = GetData()[i].AsMapping["create_time"].AsMapping["time"].AsString;
                if (!String.IsNullOrEmpty(beginTime))
                {
                    if (flag == 0)
                    {
                        desc += "[d9d9d9]" + string.Format(L.OpActivityPanel_26 + "\n", ((Logic.ME.user.Query<int>("create_time") <= Logic.GameUtil.GetSeconds(Logic.GameUtil.TimeToDate(beginTime))) ? 1 : 0), 1, Logic.GameUtil.TimeToString(beginTime, "h"));
                    }
                    else
                    {
                        desc += "[d9d9d9]" + string.Format(L.OpActivityPanel_27 + "\n", ((Logic.ME.user.Query<int>("create_time") >= Logic.GameUtil.GetSeconds(Logic.GameUtil.TimeToDate(beginTime))) ? 1 : 0), 1, Logic.GameUtil.TimeToString(beginTime, "h"));
                    }
                }
            }
            desc += itemsDesc[i];
            string icon = GetData()[i].AsMapping["icon"] != null && GetData()[i].AsMapping["icon"].IsString ? GetData()[i].AsMapping["icon"].AsString : string.Empty;
            // "itemicon_1203" loses its 9-character prefix and becomes "1203"; any other icon
            // becomes "0".
            if (icon.StartsWith("itemicon_"))
            {
                icon = icon.Substring(9);
            }
            else
            {
                icon = "0";
            }
            item = LPCValueFactory.CreateMapping();
            item.AsMapping.Add("desc", LPCValueFactory.Create(desc));
            item.AsMapping.Add("icon", LPCValueFactory.Create(icon));
            items.AsArray.Add(item);
        }
        return items;
    }
    /// <summary>
    /// Rebuilds all reward data but refreshes only the selected item's data. The info panel text is
    /// updated only while that item is visible, and nothing happens without a valid selection
    /// index.
    /// </summary>
    protected void UpdateRewardDesc()
    {
        LPCValue rewardData = GetRewardData();
        if (selectedItem == null || _selectedID < 0 || _selectedID >= rewardData.AsArray.Count)
            return;
        selectedItem.data = rewardData.AsArray[_selectedID];
        if (selectedItem != null && selectedItem.gameObject.activeInHierarchy)
        {
            ActivityUI.singleton.infoPanel.UpdateText(selectedItem.data.AsMapping["desc"].AsString);
        }
    }

    /// <summary>
    /// The base selection always runs. The selected index, and with it the button state, changes
    /// only while the activity is running. An item missing from items gives IndexOf's -1, which
    /// counts as no selection.
    /// </summary>
    protected override void ItemSelected(ActivityItem item)
    {
        base.ItemSelected(item);
        if(!Logic.ActivityM.InOpActivity(activityID))
            return;
        if(item == null)
        {
            selectedID = -1;
        }
        else
        {
            selectedID = items.IndexOf(item);
        }

    }

    public override void Init()
    {
        // The menu hint is visible only while the activity is running.
        menuHint.gameObject.SetActive(Logic.ActivityM.InOpActivity(activityID));
    }
}
