/*
 * Shows the cross war rules screen. Setup works out which stage text applies to the player, builds
 * a scroll info panel with return, jigsaw-rules and reward buttons, and asks the server for bonus
 * info. Replies arrive through three done hooks keyed by this object's instance id. The bonus
 * replies are stored in reward and bonus and passed to InitReward, which runs them through a
 * script formula to build ActivityItem rows in the grid. Selecting a row shows its description in
 * the panel, Update refreshes the war time label, and OnDestroy removes the same three hooks.
 */
using UnityEngine;
using System.Collections.Generic;

public class CrossWarRules : MonoBehaviour
{
    public UILabel warTime;

    public UILabel label1;

    public UILabel label2;

    public UIGrid grid;

    public GameObject itemPrefab;

    public Texture returnBtn;

    public Texture rewardBtn;

    public Texture jigsawBtn;

    public Texture iconCrossChip;

    public Texture iconMoney;

    /// <summary>
    /// Rows built by InitReward; each rebuild hides and destroys every non-null entry listed here
    /// before adding new rows.
    /// </summary>
    public List<ActivityItem> items = new List<ActivityItem>();

    private GameObject rewardBtnOb;

    private ScrollInfoPanel infoPanel;

    private ActivityItem selectedItem;

    /// <summary>
    /// Last MSG_CROSS_BONUS_INFO payload, read by InitReward for type, stage, and optionally rank
    /// and win_count.
    /// </summary>
    private Logic.LPC.LPCValue reward;
    /// <summary>
    /// The bet_bonus part of the last MSG_CROSS_BET_BONUS payload, passed as the last reward
    /// formula argument; null until that message arrives.
    /// </summary>
    private Logic.LPC.LPCValue bonus;

    enum WarStatus
    {
        Group,
        GroupReward,
        Finals,
        FinalsReward,
    }

    /// <summary>
    /// Set only by SetPlayerWarStatus during setup, so the stage-type hook rewrites the labels from
    /// this same status.
    /// </summary>
    private WarStatus warStatus;

    void Awake()
    {
        // Panel setup and hook registration run inside the Scheduler.Call callback, while the
        // bonus-info request at the end of Awake is issued directly.
        Scheduler.Call(delegate()
        {
            SetPlayerWarStatus();
            // 创建信息面板
            GameObject prefab = ResourceLoader<GameObject, DefaultParser>.RawObject("prefabs/InfoPanel");
            GameObject go = GameObjectLoader.InstantiateLayer(prefab, transform.FindChild("Panel"));
            infoPanel = go.GetComponent<ScrollInfoPanel>();

            infoPanel.AddButton(returnBtn, delegate(int index)
            {
                WorldMapControl.Show();
            });
            // 添加拼图战活动规则按钮
            infoPanel.AddButton(jigsawBtn, delegate(int index)
                {
                    JigsawActivityDialog.Show(JigsawActivityType.CrossWar);
                });
            // 添加领取奖励按钮
            rewardBtnOb = infoPanel.AddButton(rewardBtn, delegate(int index)
            {
                Logic.Operation.CmdCrossFetchBonus.Go();
                InitBtn(false);
            });
            // 添加属性信息
            infoPanel.AddAttribInfo("cross_chip", iconCrossChip);
            infoPanel.AddAttribInfo("money", iconMoney);

            // 初始化富文本说明
            InitLabel();
            // 初始化领取奖励按钮
            InitBtn(false);

            // Hook keys use the instance id so OnDestroy can remove exactly these registrations. A
            // bonus-info reply replaces reward, rebuilds the rows, and shows the button only when
            // the payload is a mapping whose stage is present and not "none".
            Logic.MsgM.RegisterDoneHook("MSG_CROSS_BONUS_INFO", gameObject.GetInstanceID().ToString(), delegate(string cmd, Logic.LPC.LPCValue para)
                {
                    reward = para;

                    InitReward();
                    InitBtn(para != null
                        && para.IsMapping
                        && para.AsMapping["stage"] != null
                        && para.AsMapping["stage"].AsString != "none");
                });

            // A bet-bonus reply keeps only its bet_bonus value, rebuilds the rows with it, and
            // always shows the reward button.
            Logic.MsgM.RegisterDoneHook("MSG_CROSS_BET_BONUS", gameObject.GetInstanceID().ToString(), delegate(string cmd, Logic.LPC.LPCValue para)
            {
                bonus = para.AsMapping["bet_bonus"];
                InitReward();
                InitBtn(true);
            });

            // A stage change only rewrites the two labels; warStatus is not recomputed here.
            Logic.MsgM.RegisterDoneHook("MSG_CROSS_STAGE_TYPE", gameObject.GetInstanceID().ToString(), delegate(string cmd, Logic.LPC.LPCValue para)
                {
                    InitLabel();
                });

        });

        // 获取奖励
        Logic.Operation.CmdCrossGetBonusInfo.Go();
    }

    void OnDestroy()
    {
        Scheduler.Call(delegate()
        {
            Logic.MsgM.RemoveDoneHook("MSG_CROSS_BONUS_INFO", gameObject.GetInstanceID().ToString());
            Logic.MsgM.RemoveDoneHook("MSG_CROSS_STAGE_TYPE", gameObject.GetInstanceID().ToString());
            Logic.MsgM.RemoveDoneHook("MSG_CROSS_BET_BONUS", gameObject.GetInstanceID().ToString());
        });
    }

    /// <summary>
    /// Attending means the player has an entry in their team's player data. In a final match with
    /// stage "final_prepare", an attending player still gets Finals, and once the stage moves on
    /// they get FinalsReward. Outside the final, attending gives GroupReward, otherwise Group.
    /// </summary>
    void SetPlayerWarStatus()
    {
        // Without team data the team id is empty, which skips the player lookup and counts as not
        // attending.
        string teamId = Logic.CrossWarM.GetMyTeamData() != null ? Logic.CrossWarM.GetMyTeamData()["team_rid"].AsString : string.Empty;
        Logic.LPC.LPCValue data = null;
        if (!string.IsNullOrEmpty(teamId))
        {
            data = Logic.CrossWarM.GetPlayerData(teamId, Logic.ME.GetRid());
        }
        bool isAttendWar = data != null;
        if (Logic.CrossWarM.IsFinalMatch())
        {
            warStatus = isAttendWar && Logic.CrossWarM.GetCrossStage() != "final_prepare" ? WarStatus.FinalsReward : WarStatus.Finals;
        }
        else
        {
            warStatus = isAttendWar ? WarStatus.GroupReward : WarStatus.Group;
        }
    }

    void InitLabel()
    {
        if (label1 != null)
            label1.text = GetInstructions(true);

        if (label2 != null)
            label2.text = GetInstructions(false);
    }

    /// <summary>
    /// Does nothing until the reward button exists; showing the button also attaches a highlight
    /// effect at a fixed offset from it.
    /// </summary>
    void InitBtn(bool isShow)
    {
        if (rewardBtnOb == null)
            return;

        rewardBtnOb.SetActive(isShow);
        if (isShow)
        {
            EffectHintTool.Get(rewardBtnOb).AttachEffect("EffectPrefabs/ef_ui_008_1", rewardBtnOb.transform, new Vector3(-162.5f, 49.5f, 0.0f));
        }
    }

    /// <summary>
    /// With a bonus-info mapping whose stage is set and not "none", the rows come from
    /// CALC_CROSSWAR_REWARD; otherwise they come from CALC_CROSSWAR_DESC, given the final-match
    /// flag and the team type, which is empty when there is no reward mapping. The formula result
    /// must be an array with one element per row.
    /// </summary>
    void InitReward()
    {
        // 清除之前实例
        foreach (ActivityItem item in items)
        {
            if (item != null)
            {
                item.gameObject.SetActive(false);
                DestroyObject(item);
            }
        }

        Logic.LPC.LPCValue data = null;

        // Default used by the description formula. The reward branch replaces it with whether
        // stage equals "final", so stage "group" gives false even during a final match.
        bool isFinalsReward = Logic.CrossWarM.IsFinalMatch();
        string type = string.Empty;
        if (reward != null && reward.IsMapping)
        {
            // 团队类型 None表示无团队 A_vs_A B_vs_B  C_vs_C D_vs_D
            type = reward.AsMapping["type"].AsString;
            if (reward.AsMapping["stage"] != null && reward.AsMapping["stage"].AsString != "none")
            {
                // 是否为决赛阶段
                isFinalsReward = reward.AsMapping["stage"].AsString == "final" ? true : false;

                // 团队排名 仅决赛阶段有此项 无参赛者为0 可能会有此项为null 4强出现 为event msg
                int rank = 0;
                // A missing, null or undefined rank all stay 0.
                if (reward.AsMapping.ContainsKey("rank") &&
                    reward.AsMapping["rank"] != null && !reward.AsMapping["rank"].IsUndefined)
                {
                    rank = reward.AsMapping["rank"].AsInt;
                }

                // 参赛胜场 无为0
                int winCount = 0;
                if (reward.AsMapping["win_count"] != null)
                {
                    winCount = reward.AsMapping["win_count"].AsInt;
                }

                // 奖励显示
                data = ScriptM.Formula<Logic.LPC.LPCValue>("CALC_CROSSWAR_REWARD", new object[] {
                    isFinalsReward, // 当前非决赛阶段为false 除非为决赛阶段并且已参赛
                    (Logic.CrossWarM.GetMyTeamData() != null ? true : false), // 是否参赛
                    type, // 团队类型
                    rank, // 战场排名
                    winCount, // 战场胜场
                    bonus
                });
            }
            else
            {
                data = ScriptM.Formula<Logic.LPC.LPCValue>("CALC_CROSSWAR_DESC", new object[] { isFinalsReward, type });
            }
        }
        else
        {
            data = ScriptM.Formula<Logic.LPC.LPCValue>("CALC_CROSSWAR_DESC", new object[] { isFinalsReward, type });
        }

        // A non-array result returns here, leaving the old rows hidden and the current selection
        // unchanged.
        if (data == null || !data.IsArray)
        {
            return;
        }

        ActivityItem firstItem = null;
        for (int i = 0; i < data.AsArray.Count; i++)
        {
            Logic.LPC.LPCValue activityData = data.AsArray[i];

            GameObject prefab = itemPrefab;
            GameObject go = GameObjectLoader.InstantiateLayer(prefab, grid.transform);
            go.SetActive(true);

            ActivityItem item = go.GetComponent<ActivityItem>();
            item.SetItem(activityData);

            item.itemSelected += ItemSelected;

            if (i == 0)
            {
                firstItem = item;
            }
            items.Add(item);
        }

        // Repositions the grid once all rows exist, then selects the first row so its description
        // fills the panel.
        grid.Reposition();

        ItemSelected(firstItem == null ? items[0] : firstItem);
    }

    void Update()
    {
        Scheduler.Call(delegate()
        {
            UpdateTime();
        });
    }

    /// <summary>
    /// Uses the first non-empty text: the trimmed cross war time, then the planes war time, then a
    /// fixed localized message, each behind the same color tag.
    /// </summary>
    void UpdateTime()
    {
        if (warTime != null)
        {
            string desc = CrossWar.GetTimeDesc();

            if (string.IsNullOrEmpty(desc))
            {
                string disc = PlanesWar.GetTimeDesc();
                if (string.IsNullOrEmpty(disc))
                {
                    warTime.text = "[ffc75a]" + L.CrossWarRules_1;
                }
                else
                    warTime.text = "[ffc75a]" + disc;
            }
            else
                warTime.text = "[ffc75a]" + desc.Trim();
        }
    }

    /// <summary>
    /// Pads to two digits: 7 gives "07" and 12 gives "12"; any value below 10 gets a leading zero.
    /// </summary>
    string WithZero(int num)
    {
        if (num > 9)
        {
            return num.ToString();
        }
        else
        {
            return "0" + num.ToString();
        }
    }

    /// <summary>
    /// Moves the highlight from the previous row to this one and shows its description; a null row
    /// clears the panel text.
    /// </summary>
    void ItemSelected(ActivityItem item)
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

    /// <summary>
    /// Returns the title or body text for warStatus; FinalsReward has a title but an empty body.
    /// </summary>
    string GetInstructions(bool isTitle)
    {
        string content = string.Empty;
        switch (warStatus)
        {
            case WarStatus.Group:
                content = isTitle ? L.CrossWarRules_2 : L.CrossWarRules_3;
                break;
            case WarStatus.GroupReward:
                content = isTitle ? L.CrossWarRules_4 : L.CrossWarRules_5;
                break;
            case WarStatus.Finals:
                content = isTitle ? L.CrossWarRules_6 : L.CrossWarRules_7;
                break;
            case WarStatus.FinalsReward:
                content = isTitle ? L.CrossWarRules_8 : string.Empty;
                break;
        }
        return content;
    }

    /// <summary>
    /// Expects a mapping that holds a desc string.
    /// </summary>
    protected void ShowDesc(Logic.LPC.LPCValue data)
    {
        infoPanel.UpdateText(data.AsMapping["desc"].AsString);
    }

    /// <summary>
    /// If the named root object already has a CrossWarRules child, nothing is created; otherwise
    /// the loaded prefab is instantiated under the full-screen hard point.
    /// </summary>
    public static void OpenPlanesWarRules()
    {
        FullScreenUICtr.Open("prefabs/CrossWar/CrossWarRules", delegate(GameObject prefab)
        {
            GameObject ori = GameObject.Find("新界面");
            if (U3DUtil.FindChild(ori, "CrossWarRules") != null)
            {
                return;
            }
            ori = FullScreenHardPoint.instance.gameObject;

            GameObject go = GameObjectLoader.InstantiateLayer(prefab, ori.transform);
        });
    }
}
