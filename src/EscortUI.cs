/*
 * Drives the escort activity screen. Awake uses Scheduler.Call to add a ScrollInfoPanel with
 * return and reward buttons, a money attribute display and the background. Start subscribes to the
 * user's escort_bonus field and to the escort-info and bonus-result messages, then ShowFrame sets
 * the tips and join button and requests escort info. The info reply rebuilds the reward list, then
 * the bonus highlights. Joining checks the current instance, may ask for confirmation, checks the
 * money cost, then leaves the world map before starting the escort.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using static Logic.Operation;
using Logic;

public class EscortUI : MonoBehaviour
{
    #region UI Objects

    public CButton btnJoin;
    public Texture iconReturn;
    public Texture iconReward;
    public Texture iconMoney;

    public UILabel lbTip1;
    public UILabel lbTip2;
    public UILabel lbbtn;

    public UIGrid grid;
    public GameObject itemPrefab;
    #endregion

    public List<ActivityItem> items = new List<ActivityItem>();
    private ScrollInfoPanel infoPanel;
    private ActivityItem selectedItem;

    void Awake()
    {
        Scheduler.Call(delegate 
        {
            GameObject infoPanelRes = ResourceLoader<GameObject, DefaultParser>.RawObject("prefabs/InfoPanel");
            GameObject infoPanelObj = GameObjectLoader.InstantiateLayer(infoPanelRes, this.transform.FindChild("Panel"));
            infoPanel = infoPanelObj.GetComponent<ScrollInfoPanel>();
            infoPanel.AddButton(iconReturn, OnReturnClick);
            infoPanel.AddButton(iconReward, OnRewardClick);
            infoPanel.AddAttribInfo("money", iconMoney);

            GameObject BG = ResourceLoader<GameObject, DefaultParser>.RawObject("prefabs/Background");
            GameObjectLoader.InstantiateLayer(BG, this.transform.FindChild("Panel"));
        });
    }

    void Start()
    {
        #region 数据绑定和事件关联
        // OnDestroy removes this trigger and both hooks using the same key strings built here, so
        // the two places must stay in step.
        Logic.ME.user.dbase.RegisterTriggerField(gameObject.GetInstanceID().ToString() + "escort_bonus",
                    new string[] { "escort_bonus" },
                    new Task(delegate(object para, object[] list)
                    {
                        EscortBonusChange();
                    }));

        Logic.MsgM.RegisterDoneHook("MSG_NOTIFY_ESCORT_INFO", 
            gameObject.GetInstanceID().ToString() + "escort_info",
            (string cmd, Logic.LPC.LPCValue para) =>
            {
                EscortInfoChange();
            });

        Logic.MsgM.RegisterDoneHook("MSG_NORMAL_BONUS_RESULT", gameObject.GetInstanceID().ToString(),
            (string cmd, Logic.LPC.LPCValue para) =>
            {
                EscortBonusChange();
            });

        #endregion

        lbbtn.text = L.Escort_10;

        btnJoin.ClickHandler += OnJoinClick;

        ShowFrame();
    }

    void OnDestroy()
    {
        Logic.ME.user.dbase.RemoveTriggerField(gameObject.GetInstanceID().ToString() + "escort_bonus");
        Logic.MsgM.RemoveDoneHook("MSG_NOTIFY_ESCORT_INFO",
            gameObject.GetInstanceID().ToString() + "escort_info");
        Logic.MsgM.RemoveDoneHook("MSG_NORMAL_BONUS_RESULT", gameObject.GetInstanceID().ToString());
    }

    #region UI Functions

    public static void Show()
    {
        // Static entry point that loads the screen prefab under the full-screen hard point at high
        // priority.
        ResourceCtr.DownLoad("prefabs/Escort/ui_Escort", FullScreenHardPoint.instance.gameObject, ResourceCtr.PRIORITY.HIGHT);
    }

    private void ShowFrame()
    {
        SetTipInfo();
        SetButton();
        CmdGetEscortInfo.Go();
    }

    #region infopanel
    /// <summary>
    /// init 奖励部分
    /// </summary>
    private void InitReward()
    {
        foreach (ActivityItem item in items)
        {
            if (item != null)
            {
                item.gameObject.SetActive(false);
                GameObject.DestroyObject(item);
            }
        }
        items.Clear();
        // The list comes from the CALC_ESCORT_INFO formula. checkRewardNum later indexes entries 2
        // to 4, so this list needs at least five entries.
        Logic.LPC.LPCValue datas = ScriptM.Formula<Logic.LPC.LPCValue>("CALC_ESCORT_INFO");
        for (int i = 0; i < datas.AsArray.Count; i++)
        {
            Logic.LPC.LPCValue item = datas.AsArray[i];
            GameObject itemNode = GameObjectLoader.InstantiateLayer(itemPrefab, grid.transform);
            itemNode.SetActive(true);
            ActivityItem node = itemNode.GetComponent<ActivityItem>();
            node.SetItem(item);
            node.itemSelected += ItemSelected;
            items.Add(node);
        }

        grid.Reposition();
        ItemSelected(items[0]);
    }
    private void ItemSelected(ActivityItem item)
    {
        if (selectedItem != null)
        {
            selectedItem.SetSelected(false);
        }
        selectedItem = item;
        if (item != null)
        {
            selectedItem.SetSelected(true);
            ShowDesc(item.data);
        }
        else
        {
            infoPanel.UpdateText(string.Empty);
        }
    }
    protected void ShowDesc(Logic.LPC.LPCValue data)
    {
        infoPanel.UpdateText(data.AsMapping["desc"].AsString);
    }
    private void SetTipInfo()
    {
        // Shows open, reward-pending or not-started text. Only the not-started case starts
        // UpdateRemainTime, which runs at once and then every second.
        if (EscortManager.IsOpen())
        {
            lbTip1.text = L.Escort_3;
            lbTip2.text = string.Format(L.Escort_4, EscortManager.GetUserTime());
        }
        else if (EscortManager.HasReward() > 0)
        {
            lbTip1.text = L.Escort_5;
            lbTip2.text = L.Escort_6;
        }
        else
        {
            lbTip1.text = L.Escort_1;
            InvokeRepeating("UpdateRemainTime", 0, 1);
        }
    }

    private void UpdateRemainTime()
    {
        // Once server time reaches startTime, the poll stops if the escort has opened or a reward
        // is pending, and it then refreshes the tips and button. Otherwise it keeps running with
        // lbTip2 empty. Before startTime it prints a countdown in total hours, so 30 h 2 m 7 s
        // shows 30, 02, 07.
        if (Communicate.ServerTime >= EscortManager.startTime)
        {
            if (!EscortManager.IsOpen() && EscortManager.HasReward() <= 0)
            {
                lbTip2.text = string.Empty;
                return;
            }
            CancelInvoke("UpdateRemainTime");
            SetTipInfo();
            SetButton();
            return;
        }
        TimeSpan span = GameUtil.GetTimeSpan(EscortManager.startTime);
        lbTip2.text = string.Format(L.Escort_2,
            ((int)span.TotalHours).ToString("D2"),
            span.Minutes.ToString("D2"),
            span.Seconds.ToString("D2"));
    }

    private void SetButton()
    {
        if (EscortManager.IsOpen())
        {
            GrayCtr.StopGray(btnJoin.gameObject);
        }
        else
        {
            GrayCtr.StartGray(btnJoin.gameObject);
        }
    }
    #endregion

    private void OnJoinClick(GameObject sender)
    {
        // The join button is grayed by SetButton while the escort is closed, and a grayed button
        // ignores clicks.
        if (GrayCtr.IsGray(sender)) return;

        // The world_map entry is removed from ME.dbase before any branch runs, including the early
        // returns.
        ME.dbase.Delete("world_map");

        // 如果在副本里
        if (TaskInstanceM.IsInEscortInstance())
        {
            // If already inside the escort instance, the click closes the full-screen UI and
            // resets the main menu instead of starting again.
            FullScreenUICtr.Close();
            MainMenu.Reset(false);
            return;
        }
        else if (ME.user.status.CheckStatus("INSTANCE_TELEPORT") && RoomM.IsInCity())
        {
            // A pending teleport in the city goes ahead directly when its target is an escort
            // instance. Any other target asks for confirmation before EnterMap.
            var condition = StatusM.QueryCondition(ME.user, "INSTANCE_TELEPORT");
            if (EscortManager.isEscortInstance(condition.AsMapping["name"].AsString))
            {
                CmdInstanceTeleport.Go();
                return;
            }
            MenuFactory.ShowBoolDialog(
                string.Format(L.InstancePanel_Item_30_1, L.Escort_8, "[d9d9d9]"),
                string.Format(L.InstancePanel_Item_31, condition.AsMapping["name"].AsString, "[d9d9d9]"),
                delegate(GameObject dialog)
                {
                    EnterMap();
                });
            return;
        }
        else if (
            InstanceM.GetNameEn(AroundM.dbase.Query("current_room/rno", 0)).ToLower() != string.Empty &&
            InstanceM.IsInstanceRoom(AroundM.dbase.Query("current_room/rno", 0)))
        {
            // Inside an instance room whose GetNameEn result is non-empty, a confirmation naming
            // the room via InstanceM.GetNameCN is shown before EnterMap.
            MenuFactory.ShowBoolDialog(
                string.Format(L.InstancePanel_Item_30_1, L.Escort_8, "[d9d9d9]"),
                string.Format(L.InstancePanel_Item_31, InstanceM.GetNameCN(InstanceM.GetNameEn(AroundM.dbase.Query("current_room/rno", 0))), "[d9d9d9]"),
                delegate(GameObject dialog)
                {
                    EnterMap();
                });
            return;
        }
        EnterMap();
        
    }

    private void EnterMap()
    {
        // Money is checked against the CALC_ESCORT_COST formula before leaving, and the start
        // command is sent only from the LeaveThenEnter callback.
        int cost = ScriptM.Formula<int>("CALC_ESCORT_COST");
        if (ME.user.QueryAttrib("money") < cost)
        {
            MessageM.ShowMessage(L.Escort_7);
            return;
        }
        WorldMapControl.LeaveThenEnter(() => CmdStartEscort.Go());
    }

    private void OnRewardClick(int index)
    {
        EscortManager.GetReward();
    }

    private void OnReturnClick(int index)
    {
        WorldMapControl.Show();
        // The world map is shown first, then this screen destroys itself.
        GameObject.Destroy(gameObject);
    }

    private void EscortInfoChange()
    {
        InitReward();
        EscortBonusChange();
    }

    private void EscortBonusChange()
    {
        // While the escort is open, the reward button is disabled and no item highlights change.
        if (EscortManager.IsOpen())
        {
            infoPanel.EnableButton(1, false, false);
            return;
        }
        int status = EscortManager.HasReward();
        if (status > 0)
        {
            // HasReward is read as a bit mask: bit 4 maps to entry 4, bit 2 to entry 3 and bit 1
            // to entry 2. For status 5, entries 4 and 2 get the effect and entry 3 loses it.
            // Because the calls run 4, 2, 1, the last matching entry, here entry 2, ends up
            // selected.
            checkRewardNum(status, 4, 4);
            checkRewardNum(status, 2, 3);
            checkRewardNum(status, 1, 2);

            infoPanel.EnableButton(1, true, false);
            EffectHintTool.Get(infoPanel.GetButton(1)).AttachEffect("EffectPrefabs/ef_ui_008_1", infoPanel.GetButton(1).transform, new Vector3(-162.5f, 49.5f, 0f));
        }
        else
        {
            infoPanel.EnableButton(1, false, false);
            EffectHintTool.Get(infoPanel.GetButton(1)).DetachEffect();
            // With a zero status every bit test fails, so these calls only detach all three item
            // effects.
            checkRewardNum(status, 4, 4);
            checkRewardNum(status, 2, 3);
            checkRewardNum(status, 1, 2);
        }
    }

    private void checkRewardNum(int rewardNum, int num, int itemIndex)
    {
        // A set bit both selects the entry and attaches the scaled hint effect. A clear bit only
        // detaches the effect and leaves the current selection unchanged.
        if ((rewardNum & num) != 0)
        {
            ItemSelected(items[itemIndex]);
            EffectHintTool.Get(items[itemIndex].gameObject).AttachEffectAsScale("EffectPrefabs/ef_ui_008_2", items[itemIndex].transform, new Vector3(0.5f, 0.5f, 0.5f));
        }
        else
        {
            EffectHintTool.Get(items[itemIndex].gameObject).DetachEffect();
        }
    }
    #endregion
}
