/*
 * Drives an invitation activity panel with two modes chosen by the static IsReward flag. Reward
 * mode lists invitation tiers and claims the selected one. Input mode takes a numeric friend ID
 * and submits it. Both modes read the user's invitation_info mapping: invitation_num counts
 * invitations, invitation_bonus holds claimed tier numbers counted from 1, and a non-null is_bonus
 * marks the ID entry as done. Awake builds the view and wires the mode buttons. BtnClick rebuilds
 * everything after a mode switch or an invitation_info change, and Update polls every frame to
 * keep the reward button in step with the input field.
 */
using UnityEngine;
using System.Collections.Generic;
using Logic;

/// <summary>
/// 邀请好友
/// </summary>
public class InviteFriend : ActivityPanel
{
    /// <summary>
    /// Static, so the mode chosen in one panel instance carries over to the next one created; true
    /// means reward mode and false means input mode.
    /// </summary>
    private static bool IsReward = true;
    /// <summary>
    /// Threshold passed into the L.InviteFriend_3 and L.InviteFriend_8 label formats.
    /// </summary>
    private static int ruleLevel
    {
        get
        {
            return 30;
        }
    }

    /// <summary>
    /// True once invitation_info is a mapping with a non-null is_bonus entry; after that input mode
    /// is locked and only reward mode is used.
    /// </summary>
    private bool HasReceived
    {
        get
        {
            Logic.LPC.LPCValue lpcRrec = ME.user.Query("invitation_info");

            if (lpcRrec != null && lpcRrec.IsMapping && lpcRrec.AsMapping["is_bonus"] != null)
            {
                return true;
            }

            return false;
        }
    }

    /// <summary>
    /// 邀请好友开启时间
    /// </summary>
    public static int startTime;
    /// <summary>
    /// 邀请好友结束时间
    /// </summary>
    public static int endTime;

    /// <summary>
    /// Open only strictly between startTime and endTime in server time, so a server time equal to
    /// either bound counts as closed; Init uses this to show or hide the menu hint.
    /// </summary>
    public static bool IsInvite
    {
        get
        {
            if (Logic.Communicate.ServerTime < endTime && Logic.Communicate.ServerTime > startTime)
            {
                return true;
            }

            return false;
        }
    }

    public GameObject inviteBtn;
    public GameObject inputBtn;
    public GameObject shareBtn;


    public UIInput input;//输入ID

    public UILabel title;
    public UILabel label1;
    public UILabel label2;
    public UILabel label3;
    /// <summary>
    /// 选中的item的下标
    /// </summary>
    int _selectedID;
    /// <summary>
    /// Index of the selected item in items; every write re-evaluates the reward button, so
    /// ItemSelected refreshes it through this setter.
    /// </summary>
    public int selectedID
    {
        set
        {
            _selectedID = value;
            UpdateRewardBtn();
        }
        get
        {
            return _selectedID;
        }
    }
    /// <summary>
    /// 验证是否属于数字
    /// </summary>
    /// <param name="oText"></param>
    /// <returns></returns>
    private bool IsNumberic(string oText)
    {
        try
        {
            // int.Parse throws for text that is not an integer or is outside int range, so such
            // text returns false; a leading sign still parses and returns true.
            int i = int.Parse(oText);
            return true;
        }
        catch
        {
            return false;
        }
    }
    /// <summary>
    /// Builds the initial view in the current mode before wiring any button, so labels and items
    /// exist before a click or trigger can reach BtnClick.
    /// </summary>
    void Awake()
    {
        InitImage();
        inviteBtn.GetComponentInChildren<UILabel>().text = L.InviteFriend_6;
        inputBtn.GetComponentInChildren<UILabel>().text = L.InviteFriend_7;

        InitReward();
        UpdateLabels();
        UpdateItems();
        UpdateHint();

        // Once the ID entry is done, both mode buttons are grayed and no click handlers are
        // attached, which leaves the panel fixed in reward mode.
        if (HasReceived)
        {
            InputBtnOff();

            IsReward = true;
        }
        else
        {
            if (inputBtn.GetComponent<CButton>() != null)
            {
                inputBtn.GetComponent<CButton>().ClickHandler += delegate(GameObject sender)
                {
                    // The grayed button marks the mode already shown (see UpdateBtnGray), so
                    // clicking it does nothing.
                    if (GrayCtr.IsGray(inputBtn))
                    {
                        return;
                    }
                    IsReward = false;
                    BtnClick();
                };
            }

            inviteBtn.GetComponent<CButton>().ClickHandler += delegate(GameObject sender)
            {
                // The handler stays attached, so this check also covers is_bonus appearing after
                // Awake.
                if (HasReceived || GrayCtr.IsGray(inviteBtn))
                {
                    return;
                }

                IsReward = true;
                BtnClick();
            };
        }

        shareBtn.SetActive(false);
        // Keyed by this object's instance ID so OnDestroy removes exactly this registration; any
        // invitation_info change rebuilds the panel, switching to reward mode first when is_bonus
        // is now set.
        ME.user.dbase.RegisterTriggerField(gameObject.GetInstanceID().ToString(), new string[] { "invitation_info" },
            new Task(delegate(object para, object[] list)
            {
                if (HasReceived)
                {
                    InputBtnOff();

                    IsReward = true;
                }

                BtnClick();
            }));

        // Applies the gray state for the starting mode; it returns early when already received,
        // keeping the grays from InputBtnOff.
        UpdateBtnGray();
    }

    void Update()
    {
        /// 如果是邀请，进行数据检测
        if (!IsReward)
        {
            // In input mode the reward button is enabled only while the trimmed input text is
            // non-empty; this runs deferred on every frame, so it overrides UpdateRewardBtn, which
            // always enables the button in this mode.
            Scheduler.Call(delegate()
            {
                if (string.IsNullOrEmpty(input.text.Trim()))
                {
                    EnableRewardBtn(false);
                }
                else
                {
                    EnableRewardBtn(true);
                }
            });
        }

        Logic.LPC.LPCValue data = ME.user.Query("invitation_info");
        // If is_bonus appears while still in input mode, the first item shows as completed, the
        // button is disabled and inputBtn loses its CButton, so that button takes no further
        // clicks.
        if (data != null && data.AsMapping != null && data.AsMapping["is_bonus"] != null && !IsReward)
        {
            items[0].SetCompleted(true);

            EnableRewardBtn(false);

            Object.DestroyImmediate(inputBtn.GetComponent<CButton>());
            GrayCtr.StartGray(inputBtn.gameObject);
        }
    }

    void OnDestroy()
    {
        // The trigger is removed only while ME.isInGame is true.
        if (ME.isInGame)
        {
            ME.user.dbase.RemoveTriggerField(gameObject.GetInstanceID().ToString());
        }
    }


    /// <summary>
    /// Refreshes gray state, reward data, reward button, labels, items and hint for the current
    /// IsReward mode; it serves both mode clicks and the invitation_info trigger.
    /// </summary>
    void BtnClick()
    {
        UpdateBtnGray();

        GetRewardData();
        InitReward();
        UpdateRewardBtn();

        UpdateLabels();
        UpdateItems();
        UpdateHint();
    }

    void UpdateBtnGray()
    {
        if (HasReceived)
        {
            return;
        }

        // The button for the mode now shown is grayed and the other one is made clickable.
        if (IsReward)
        {
            GrayCtr.StopGray(inputBtn);
            GrayCtr.StartGray(inviteBtn);
        }
        else
        {
            GrayCtr.StartGray(inputBtn);
            GrayCtr.StopGray(inviteBtn);
        }
    }

    void InputBtnOff()
    {
        GrayCtr.StartGray(inputBtn.gameObject);
        GrayCtr.StartGray(inviteBtn.gameObject);
        // Sets the named child label under inputBtn to L.InviteFriend_11 and disables the input
        // field so no ID can be typed.
        U3DUtil.FindChild(inputBtn.gameObject, "Label(立即充值)").GetComponent<UILabel>().text = L.InviteFriend_11;

        input.enabled = false;
    }

    /// <summary>
    /// Reward mode hides the Invite child and shows the user's own ID and the invitation count;
    /// input mode shows the Invite child and hides label3.
    /// </summary>
    void UpdateLabels()
    {
        if (IsReward)
        {
            label2.gameObject.SetActive(true);
            label3.gameObject.SetActive(true);

            U3DUtil.FindChildDeep(gameObject, "Invite").gameObject.SetActive(false);

            int id = ME.user.QueryAttrib("user_id");
            Logic.LPC.LPCValue data = ME.user.Query("invitation_info");

            title.text = L.InviteFriend_1;
            label1.text = string.Format(L.InviteFriend_2, id);
            // The count falls back to 0 when invitation_info, its mapping or invitation_num is
            // missing.
            label2.text = string.Format(L.InviteFriend_3, data == null || data.AsMapping == null || data.AsMapping["invitation_num"] == null ? 0 : data.AsMapping["invitation_num"].AsInt, ruleLevel);
            label3.text = L.InviteFriend_4;
        }
        else
        {
            IsReward = false;

            label3.gameObject.SetActive(false);
            U3DUtil.FindChildDeep(gameObject, "Invite").gameObject.SetActive(true);

            label1.text = L.InviteFriend_5;
            label2.text = string.Format(L.InviteFriend_8, ruleLevel);
        }
    }

    /// <summary>
    /// Each mode reads its reward list from its own script formula.
    /// </summary>
    protected override Logic.LPC.LPCValue GetRewardData()
    {
        if (IsReward)
        {
            return ScriptM.Formula<Logic.LPC.LPCValue>("CALC_INVITE_FRIEND");
        }
        else
        {
            return ScriptM.Formula<Logic.LPC.LPCValue>("CALC_INVITE_REWARD");
        }
    }

    /// <summary>
    /// A null item stores index 0; otherwise the item's position in items is stored, which
    /// refreshes the reward button through the selectedID setter.
    /// </summary>
    protected override void ItemSelected(ActivityItem item)
    {
        base.ItemSelected(item);

        if (item == null)
        {
            selectedID = 0;
        }
        else
        {
            selectedID = items.IndexOf(item);
        }
    }
    /// <summary>
    /// 统计达到N个好友 产生的人数
    /// </summary>
    /// <param name="num">N</param>
    /// <returns></returns>
    int GetNum(int num)
    {
        // Turns an invitation count into the number of reached tiers; UpdateItems and
        // UpdateRewardBtn compare item indexes against this result.
        return ScriptM.Formula<int>("CALC_INVITE_NUM", num);
    }

    void UpdateItems()
    {
        if (IsReward)
        {
            for (int i = 0; i < items.Count; i++)
            {
                // Each item displays the step value from its own reward data.
                int num = items[i].data.AsMapping["step"].AsInt;
                items[i].SetNum(num);
            }

            Logic.LPC.LPCValue lpcActivity = ME.user.Query("invitation_info");

            // Claimed tier numbers, counted from 1, so tier n belongs to items[n - 1].
            List<int> visitList = new List<int>();

            if (lpcActivity != null && lpcActivity.IsMapping && lpcActivity.AsMapping["invitation_bonus"] != null && lpcActivity.AsMapping["invitation_bonus"].IsArray)
            {
                foreach (Logic.LPC.LPCValue lpcStep in lpcActivity.AsMapping["invitation_bonus"].AsArray.Values)
                {
                    visitList.Add(lpcStep.AsInt);
                }
            }

            int invitationNum = 0;

            if (lpcActivity != null && lpcActivity.IsMapping && lpcActivity.AsMapping.ContainsKey("invitation_num"))
            {
                invitationNum = lpcActivity.AsMapping["invitation_num"].AsInt;
            }
            else
            {
                // Without an invitation_num entry the count stays 0 and the first item is selected
                // if nothing is selected yet.
                if (selectedItem == null && items.Count > 0)
                {
                    ItemSelected(items[0]);
                }
            }

            int num1 = GetNum(invitationNum);
            for (int i = 0; i < items.Count; i++)
            {
                // With nothing claimed yet, each reached tier (index below num1) gets the
                // highlight effect, and the first item is selected when nothing else is.
                if (visitList.Count <= 0)
                {
                    if (selectedItem == null)
                    {
                        ItemSelected(items[i]);
                    }
                    if (i < num1)
                    {
                        EffectHintTool.Get(items[i].gameObject).AttachEffectAsScale("EffectPrefabs/ef_ui_008_2", items[i].transform, new Vector3(0.5f, 0.5f, 0.5f));
                    }
                    continue;
                }

                //找到最大点击下标，使界面直接定位到那个item
                if (visitList.Count == num1 && num1 < 6)
                {
                    ItemSelected(items[num1]);
                }

                /// 禁止显示领点击框
                if (i >= num1)
                {
                    // Items from num1 on are not reached, so the method stops here rather than
                    // skipping the item; later items keep whatever state they had.
                    return;
                }

                bool isVisit = false;

                // A claimed tier loses its effects on itself and its children and shows as
                // completed, while an unclaimed reached tier gets the effect; for example num1 = 3
                // with claims {1} completes items[0] and highlights items[1] and items[2].
                if (visitList.Contains(i + 1))
                {
                    EffectHintTool[] ets = items[i].GetComponentsInChildren<EffectHintTool>(true);

                    foreach (EffectHintTool et in ets)
                    {
                        EffectHintTool.Get(et.gameObject).DetachEffect();
                    }
                    EffectHintTool.Get(items[i].gameObject).DetachEffect();
                    items[i].SetCompleted(true);

                    isVisit = true;
                }
                else
                {
                    items[i].SetCompleted(false);
                    EffectHintTool.Get(items[i].gameObject).AttachEffectAsScale("EffectPrefabs/ef_ui_008_2", items[i].transform, new Vector3(0.5f, 0.5f, 0.5f));
                }

                // The first reached but unclaimed item becomes the selection if none is set yet.
                if (!isVisit && selectedItem == null)
                {
                    ItemSelected(items[i]);
                }
            }
        }
        else
        {
            // Input mode always shows the first item.
            ItemSelected(items[0]);
        }
    }

    protected override void GetReward()
    {
        if (IsReward)
        {
            // Tier numbers sent to the server are 1-based, hence selectedID + 1.
            Logic.Operation.CmdGetInvitationBonus.Go(selectedID + 1);
        }
        else
        {
            string inputID = input.text.Trim();

            // Empty or whitespace-only input shows a message and sends nothing.
            if (string.IsNullOrEmpty(inputID))
            {
                MessageM.ShowMessage(L.InviteFriend_9);
                return;
            }

            if (IsNumberic(inputID))
            {
                Logic.Operation.CmdSetFriendId.Go(int.Parse(inputID));
            }
            else
            {
                MessageM.ShowMessage(L.InviteFriend_10);
            }
        }
    }
    protected override void UpdateRewardBtn()
    {
        if (IsReward)
        {
            Logic.LPC.LPCValue lpcActivity = ME.user.Query("invitation_info");

            if (lpcActivity != null && lpcActivity.IsMapping && lpcActivity.AsMapping.ContainsKey("invitation_num"))
            {
                // Nothing is claimable until invitation_num exists, and an item is claimable only
                // when its index is below the reached tier count.
                int num = GetNum(lpcActivity.AsMapping["invitation_num"].AsInt);
                Logic.LPC.LPCValue step = lpcActivity.AsMapping["invitation_bonus"];

                if (step == null || !step.IsArray)
                {
                    if (selectedID < num)
                    {
                        EnableRewardBtn(true);
                    }
                    else
                    {
                        EnableRewardBtn(false);
                    }
                }
                else
                {
                    // With a claim list, the selected tier is also rejected when its number
                    // selectedID + 1 is already in invitation_bonus; for example num = 3 with
                    // claims {1} disables selectedID 0 and enables selectedID 1.
                    if (selectedItem == null || selectedID >= num)
                    {
                        EnableRewardBtn(false);
                        return;
                    }

                    for (int i = 0; i < step.AsArray.Count; i++)
                    {
                        if (lpcActivity.AsMapping["invitation_bonus"].AsArray[i].AsInt == selectedID + 1)
                        {
                            EnableRewardBtn(false);
                            return;
                        }
                    }

                    EnableRewardBtn(true);
                }
            }
            else
            {
                EnableRewardBtn(false);
            }
        }
        else
        {
            // Input mode enables the button here, and Update then disables it on each frame while
            // the input is empty.
            EnableRewardBtn(true);
        }
    }
    public override void UpdateHint()
    {
        // The menu hint count comes from ActivityM.GetInvito.
        UpdateMenuHint(Logic.ActivityM.GetInvito());
    }
    public override void Init()
    {
        if (IsInvite)
        {
            menuHint.gameObject.SetActive(true);
        }
        else
        {
            menuHint.gameObject.SetActive(false);
        }
    }

    void DoShare()
    {
    }
}
