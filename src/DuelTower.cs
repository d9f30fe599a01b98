/*
 * Drives the duel tower activity screen. Awake adds the background and a ScrollInfoPanel with a
 * return button (index 0) and a reward button (index 1), then builds the reward list and title
 * labels. It rebuilds each when the msg_duel_bonus_info or msg_duel_time message completes; both
 * hooks are keyed by the instance ID and removed in OnDestroy. The titles follow DuelM: open,
 * bonus waiting (bonusStep above zero), or not started with a countdown refreshed every frame from
 * Update.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using Logic;
using static Logic.Operation;
using Logic.LPC;

public class DuelTower : MonoBehaviour
{
    public static DuelTower singleton;

    public UILabel title1;
    public UILabel title2;

    public GameObject joinBtn;
    public Texture returnBtn;
    public Texture rewardBtn;

    public UIGrid grid;
    public GameObject itemPrefab;

    public List<ActivityItem> items = new List<ActivityItem>();
    private ScrollInfoPanel infoPanel;
    private ActivityItem selectedItem;

    private void Awake()
    {
        singleton = this;

        //addBG
        GameObject BG = ResourceLoader<GameObject, DefaultParser>.RawObject("prefabs/Background");
        GameObjectLoader.InstantiateLayer(BG, this.transform.FindChild("Panel"));

        //InitInfoPanel
        GameObject infoPanelRes = ResourceLoader<GameObject, DefaultParser>.RawObject("prefabs/InfoPanel");
        GameObject infoPanelObj = GameObjectLoader.InstantiateLayer(infoPanelRes, this.transform.FindChild("Panel"));
        infoPanel = infoPanelObj.GetComponent<ScrollInfoPanel>();
        infoPanel.AddButton(returnBtn,
            (int index) =>
            {
                if (WorldMapControl.singleton != null)
                {
                    GameObject DuelCity = WorldMapControl.singleton.gameObject.FindChildDeep("决战之塔");
                    DuelCity.GetComponent<ActivitySceneHint>().Start();
                }

                // With the DUEL status active, the handler only sends the quit command and leaves
                // the screen in place. Otherwise the screen destroys itself directly.
                if (Logic.ME.user.status.CheckStatus("DUEL"))
                    CmdDuelQuit.Go();
                else
                    GameObject.DestroyObject(gameObject);
            });
        infoPanel.AddButton(rewardBtn,
            (int index) =>
            {
                CmdDuelFetchBonus.Go();
            });

        InitReward();
        // The list is built once right away and then rebuilt each time a bonus-info message
        // completes.
        Logic.MsgM.RegisterDoneHook("msg_duel_bonus_info", gameObject.GetInstanceID().ToString(), (string cmd, Logic.LPC.LPCValue para) =>
        {
            InitReward();
        });

        InitLabel();
        Logic.MsgM.RegisterDoneHook("msg_duel_time", gameObject.GetInstanceID().ToString(), (string cmd, Logic.LPC.LPCValue para) =>
        {
            InitLabel();
        });

        joinBtn.GetComponent<CButton>().ClickHandler += (GameObject sender) =>
        {
            // Inside an instance or task instance, the teleport command is sent before the enter
            // command, and both go out on the same click.
            if (InstanceM.IsInInstance() || TaskInstanceM.IsInTaskInstance())
            {
                CmdInstanceTeleport.Go();
            }
            CmdDuelEnter.Go();
        };

        // This runs after the first InitReward and InitLabel, so those calls read the value DuelM
        // held on entry. Later refreshes triggered by the hooks read whatever has been stored
        // since.
        DuelM.bonusStep = 0;

        gameObject.FindChildDeep("TopLeft/Label").GetComponent<UILabel>().text = L.DuelTower_13;
        gameObject.FindChildDeep("TopRight/Button/Label").GetComponent<UILabel>().text = L.DuelTower_14;
    }

    private void Update()
    {
        ShowTime();
    }

    private void OnDestroy()
    {
        Logic.MsgM.RemoveDoneHook("msg_duel_bonus_info", gameObject.GetInstanceID().ToString());
        Logic.MsgM.RemoveDoneHook("msg_duel_time", gameObject.GetInstanceID().ToString());
    }

    /// <summary>
    /// init 标签
    /// </summary>
    private void InitLabel()
    {
        // While the duel is open the join button is active. Otherwise it is grayed, and the titles
        // show either the bonus-pending text or the not-started text with the countdown.
        if (DuelM.IsDuelOpen())
        {
            title1.text = "[ffc75a]" + L.DuelTower_7;
            title2.text = "[df624d]" + L.DuelTower_8;
            GrayCtr.StopGray(joinBtn);
        }
        else
        {
            if (DuelM.bonusStep > 0)
            {
                title1.text = "[ffc75a]" + L.DuelTower_9;
                title2.text = "[df624d]" + L.DuelTower_10;
            }
            else
            {
                title1.text = "[ffc75a]" + L.DuelTower_11;
                title2.text = string.Empty;
                ShowTime();
            }
            GrayCtr.StartGray(joinBtn);
        }
    }
    /// <summary>
    /// 显示结果 时间
    /// </summary>
    private void ShowTime()
    {
        // Writes title2 only in the not-started state with a future start time, so the per-frame
        // call from Update leaves the other states' text alone. Hours use TotalHours, so 26 h 5 m
        // 9 s prints 26, 05, 09 instead of wrapping at a day. ASCII colons in the template are
        // swapped for full-width ones.
        if (!DuelM.IsDuelOpen()
            && DuelM.bonusStep == 0
            && DuelM.startTime > Logic.Communicate.ServerTime)
        {
            TimeSpan span = Logic.GameUtil.GetTimeSpan(DuelM.startTime);
            title2.text = "[df624d]" + string.Format(L.DuelTower_12.Replace(':', '：'), ((int)span.TotalHours).ToString("D2"), span.Minutes.ToString("D2"), span.Seconds.ToString("D2"));
        }
    }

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
        LPCValue datas;
        // With no pending bonus, the reward button is disabled, its hint effect is removed and the
        // CALC_DUEL_TOWER_1 list is shown. With a pending bonus, the button is enabled with the
        // effect and CALC_DUEL_TOWER is shown.
        if (DuelM.bonusStep == 0)
        {
            infoPanel.EnableButton(1, false, true);
            EffectHintTool.Get(infoPanel.GetButton(1)).DetachEffect();
            datas = ScriptM.Formula<LPCValue>("CALC_DUEL_TOWER_1");
        }
        else
        {
            infoPanel.EnableButton(1, true, false);
            EffectHintTool.Get(infoPanel.GetButton(1)).AttachEffect("EffectPrefabs/ef_ui_008_1", infoPanel.GetButton(1).transform, new Vector3(-162.5f, 49.5f, 0f));
            datas = ScriptM.Formula<LPCValue>("CALC_DUEL_TOWER");
        }
        for (int i = 0; i < datas.AsArray.Count; i++)
        {
            LPCValue item = datas.AsArray[i];
            GameObject itemNode = GameObjectLoader.InstantiateLayer(itemPrefab, grid.transform);
            itemNode.SetActive(true);
            ActivityItem node = itemNode.GetComponent<ActivityItem>();
            node.SetItem(item);
            node.itemSelected += ItemSelected;
            items.Add(node);
        }

        grid.Reposition();
        // After each rebuild the first entry becomes selected and its desc text is shown.
        ItemSelected(items[0]);
    }

    private void ItemSelected(ActivityItem item)
    {
        // Deselects the previous entry first so that just one entry stays highlighted; a null item
        // clears the panel text.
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
}
