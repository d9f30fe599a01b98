/*
 * Shows the QQ friend-invite rewards, whose rows come from the "CALC_QQ_INVITE_REWARD" formula,
 * each with an invite "step" threshold. Two user attributes decide each row's state: qq_inv_num is
 * compared with the steps, and qq_inv_bonus is treated as how many rows from the start are already
 * claimed. Awake builds the panel and registers a trigger on both fields, keyed by the instance
 * ID, that refreshes labels, items, button and hint; OnDestroy removes it.
 */
using UnityEngine;

public class QQInvite : ActivityPanel
{
    public GameObject inviteBtn;
    public UILabel title;
    public UILabel label1;
    public UILabel label2;
    public UILabel label3;
    static CButton.Click cfs;

    void Awake()
    {
        InitImage();
        InitReward();
        UpdateLabels();
        UpdateItems();
        UpdateHint();

        inviteBtn.GetComponent<CButton>().ClickHandler += (sender) =>
        {
        };
        Logic.ME.user.dbase.RegisterTriggerField(this.gameObject.GetInstanceID().ToString()
            , new string[] { "qq_inv_num", "qq_inv_bonus" }, new Task((para, list) =>
            {
                UpdateLabels();
                UpdateItems();
                UpdateRewardBtn();
                UpdateHint();
            }));
    }

    void OnDestroy()
    {
        if (Logic.ME.isInGame)
        {
            Logic.ME.user.dbase.RemoveTriggerField(this.gameObject.GetInstanceID().ToString());
        }
    }

    void UpdateLabels()
    {
        title.text = "邀请好友送好礼";
        label1.text = "[ffc75a]尊敬的魔族，欢迎您邀请好友共同讨伐天堂！";
        label2.text = string.Format("{0}成功邀请可领取对应奖励（您已邀请名{1}{2}[-]好友）", "[ffc75a]", "[d9d9d9]", Logic.ME.user.QueryAttrib("qq_inv_num"));
        label3.text = "[df624d]以下为邀请好友奖励：";
        inviteBtn.GetComponentInChildren<UILabel>().text = "[ffc75a]邀请好友";
    }

    protected override Logic.LPC.LPCValue GetRewardData()
    {
        return ScriptM.Formula<Logic.LPC.LPCValue>("CALC_QQ_INVITE_REWARD");
    }

    /// <summary>
    /// Row i is completed when i &lt; qq_inv_bonus, and claimable when its step is within
    /// qq_inv_num and it is not yet completed. For steps 1, 3, 5 with 4 invites and 1 claim: row 0
    /// is completed, row 1 is claimable and highlighted, and row 2 is neither. The first claimable
    /// row becomes selected if none is.
    /// </summary>
    void UpdateItems()
    {
        int inv_num = Logic.ME.user.QueryAttrib("qq_inv_num");
        int inv_bonus = Logic.ME.user.QueryAttrib("qq_inv_bonus");
        for (int i = 0; i < items.Count; i++)
        {
            int step = items[i].data.AsMapping["step"].AsInt;
            items[i].SetNum(step);
            if (inv_bonus > i)
            {
                items[i].SetCompleted(true);
            }
            else
            {
                items[i].SetCompleted(false);
            }
            if (step <= inv_num && i >= inv_bonus)
            {
                if (selectedItem == null)
                {
                    selectedItem = items[i];
                }

                EffectHintTool.Get(items[i].gameObject).AttachEffectAsScale("EffectPrefabs/ef_ui_008_2", items[i].transform, new Vector3(0.5f, 0.5f, 0.5f));
            }
            else
            {
                EffectHintTool.Get(items[i].gameObject).DetachEffect();
            }
        }
        if (selectedItem != null && selectedItem.gameObject.activeInHierarchy)
        {
            ShowDesc(selectedItem.data);
        }
    }

    /// <summary>
    /// The command carries no index, so it is sent once as soon as any row passes the same
    /// claimable test used by UpdateItems.
    /// </summary>
    protected override void GetReward()
    {
        int inv_num = Logic.ME.user.QueryAttrib("qq_inv_num");
        int inv_bonus = Logic.ME.user.QueryAttrib("qq_inv_bonus");
        int step = 0;
        for (int i = 0; i < items.Count; i++)
        {
            step = items[i].data.AsMapping["step"].AsInt;
            if (step <= inv_num && i >= inv_bonus)
            {
                Logic.Operation.CmdQqGetInvBonus.Go();
                return;
            }
        }
    }

    /// <summary>
    /// Enables the button when at least one row is claimable, using the same test as GetReward.
    /// </summary>
    protected override void UpdateRewardBtn()
    {
        int inv_num = Logic.ME.user.QueryAttrib("qq_inv_num");
        int inv_bonus = Logic.ME.user.QueryAttrib("qq_inv_bonus");
        int step = 0;
        for (int i = 0; i < items.Count; i++)
        {
            step = items[i].data.AsMapping["step"].AsInt;
            if (step <= inv_num && i >= inv_bonus)
            {
                EnableRewardBtn(true);
                return;
            }
        }
        EnableRewardBtn(false);
    }
    public override void UpdateHint()
    {
        UpdateMenuHint(Logic.ActivityM.GetQQInvRewardNum());
    }

    public override void Init()
    {
        // This panel never shows a menu hint.
        this.menuHint.gameObject.SetActive(false);
    }
}
