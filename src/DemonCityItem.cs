/*
 * Shows one step of the open layer as a selectable slot. Init binds it to the round in
 * DemonCity.instance.data whose index matches the slot and paints its level, name, tag, icon and
 * masks. Setting Select rebuilds the shared info panel with an enter button and, when a bonus is
 * waiting, a bonus button. Those buttons run OnFight, which enters the tower or teleports, and
 * OnBonus, which claims the reward and updates the treasure progress.
 */
using System;
using UnityEngine;

public class DemonCityItem : MonoBehaviour
{
    public UISprite background;
    public UISprite selectedIcon;
    public UITexture icon;
    public UILabel level;
    public GameObject levelMask;
    public UILabel instanceName;
    public UISprite blackMask;
    public UISprite whiteMask;
    public UITexture tagTexture;
    /// <summary>
    /// Round bound by Init. Its index equals the slot position 0-2, so DemonCity.Selected can use
    /// it directly.
    /// </summary>
    public InstanceMapRound data;
    private GameObject bonusBtn;
    private GameObject enterBtn;
    /// <summary>
    /// Set by EnterTower to block repeated entries. Nothing here clears it again.
    /// </summary>
    public bool isDoing = false;
    public bool _select = false;  // 当前是否选中

    private void Awake()
    {
        // Deferred like DemonCity.Awake, so the trigger and the click handler exist only after the
        // scheduler runs.
        Scheduler.Call(delegate()
                             {
                                 // 监听奖励信息变化
                                 Logic.ME.user.dbase.RegisterTriggerField(gameObject.GetInstanceID().ToString(),
                                                                          new[] { "ins_bonus" },
                                                                          new Task(delegate
                                                                                         {
                                                                                             // Reloads the rounds for the whole layer; the hint
                                                                                             // effect is then dropped if this round no longer has
                                                                                             // a bonus to collect.
                                                                                             DemonCity.instance.data.UpdateRounds();
                                                                                             if(data != null && !data.CanRecvBouns())
                                                                                             {
                                                                                                 EffectHintTool.Get(gameObject).DetachEffect();
                                                                                             }
                                                                                         }));

                                 level.text = string.Empty;
                                 instanceName.text = string.Empty;

                                 // 为层添加动作
                                 background.GetComponent<CButton>().ClickHandler += OnClick;                                 
                             });
    }

    private void OnClick(GameObject sender)
    {
        if (data == null)
            return;

        // A slot at or beyond MaxStep that is enterable but cannot be fought gets a message
        // instead of being selected.
        if (data.step >= Logic.DemonCityM.MaxStep && data.EnterEnable && !Logic.DemonCityM.CanFight(data.step))
        {
            MessageM.ShowMessage(L.DemonCityItem_5);
            return;
        }

        // Goes through DemonCity.Selected, so the other slots on the page are deselected too.
        if (data.EnterEnable)
            DemonCity.instance.Selected = data.index;
    }

    private void OnDestroy()
    {
        Scheduler.Call(delegate()
                             {
                                 // Trigger removal is skipped once the player has left the game.
                                 if (!Logic.ME.isInGame)
                                     return;
 
                                 Logic.ME.user.dbase.RemoveTriggerField(gameObject.GetInstanceID().ToString());
                             });
    }

    // 进副本前调用
    public void Init(string instance, int index)
    {
        // The first round whose index matches is bound.
        foreach (InstanceMapRound round in DemonCity.instance.data.rounds)
        {
            if (round.index == index)
            {
                data = round;
                break;
            }
        }
        // A failed lookup throws only while data is still null.
        if(data == null)
            throw new Exception("不应该走到这里");

        if (data.CanRecvBouns())
        {
            EffectHintTool.Get(gameObject).AttachEffect("EffectPrefabs/ef_ui_008_1",
                                                        icon.transform.parent,
                                                        icon.transform.localPosition);
        }
        else
        {
            EffectHintTool.Get(gameObject).DetachEffect();
        }

        // 更新层的等级和名称
        level.text = "Lv." + data.Level;
        instanceName.text = data.DemonCityRoundCn();

        //tag根据是否完成三个机关显示不同效果
        tagTexture.mainTexture = DemonCity.instance.tagList[0];
        // Tag choice by which of the three statuses are set: first only gives tagList[1], first
        // and second gives [2], all three gives [3], and first and third gives [4]. If the first
        // is not set, the tag stays at [0]. The all-three case ends on [3] because the later test
        // matches as well.
        if (data.CheckStatus(L.DemonCityItem_1, 1) &&
            data.CheckStatus(L.DemonCityItem_2, 1) &&
            data.CheckStatus(L.DemonCityItem_3, 1))
        {
            tagTexture.mainTexture = DemonCity.instance.tagList[0];
        }
        if (data.CheckStatus(L.DemonCityItem_1, 1) &&
            !data.CheckStatus(L.DemonCityItem_2, 1) &&
            !data.CheckStatus(L.DemonCityItem_3, 1))
        {
            tagTexture.mainTexture = DemonCity.instance.tagList[1];
        }
        if (data.CheckStatus(L.DemonCityItem_1, 1) &&
            data.CheckStatus(L.DemonCityItem_2, 1) &&
            !data.CheckStatus(L.DemonCityItem_3, 1))
        {
            tagTexture.mainTexture = DemonCity.instance.tagList[2];
        }
        if (data.CheckStatus(L.DemonCityItem_1, 1) &&
            data.CheckStatus(L.DemonCityItem_2, 1) &&
            data.CheckStatus(L.DemonCityItem_3, 1))
        {
            tagTexture.mainTexture = DemonCity.instance.tagList[3];
        }
        if (data.CheckStatus(L.DemonCityItem_1, 1) &&
            !data.CheckStatus(L.DemonCityItem_2, 1) &&
            data.CheckStatus(L.DemonCityItem_3, 1))
        {
            tagTexture.mainTexture = DemonCity.instance.tagList[4];
        }

        // 加载图标
        ResourceCtr.DownLoad("Textures/monsterIcon/monstericon_" + TextureLoader.GetGappIcon(data.Icon),
                             delegate(UnityEngine.Object ob)
                             {
                                 if (icon != null)
                                     icon.mainTexture = ob as Texture;
                             });

        // 重置选中状态
        selectedIcon.gameObject.SetActive(false);
        Vector3 pos = blackMask.transform.localPosition;

        // 当前选中区域白色遮罩，不显示黑色遮罩
        if (data.EnterEnable)
        {
            blackMask.transform.localPosition = new Vector3(pos.x, pos.y, 1f);
            instanceName.text = "[ffc75a]" + instanceName.text;
            blackMask.gameObject.SetActive(true);
            tagTexture.gameObject.SetActive(true);
            levelMask.SetActive(true);
            level.gameObject.SetActive(true);
        }
            // 不可挑战区域黑白都遮罩
        else
        {
            blackMask.transform.localPosition = new Vector3(pos.x, pos.y, -50f);
            instanceName.text = "[8e8e8e]" + instanceName.text;
            blackMask.gameObject.SetActive(true);
            whiteMask.gameObject.SetActive(false);
            tagTexture.gameObject.SetActive(false);
            level.gameObject.SetActive(false);
            levelMask.SetActive(false);
        }
        // Resets the selection visuals; for an enterable slot this also writes the title clue.
        Select = false;
    }
    
    // 供外界设置当前项的选中状态
    public bool Select
    {
        get { return _select; }
        set
        {
            _select = value;
            if(!data.EnterEnable)
                return;

            int remindTimes = Logic.DemonCityM.GetRemindTimes();
            // The remaining count shows as 0 once every layer is finished.
            if (Logic.DemonCityM.AllFinished)
                remindTimes = 0;
            DemonCity.instance.title.ChangeClue(data.Title + string.Format(L.DemonCityItem_4, remindTimes));

            if (!value)
            {
                selectedIcon.gameObject.SetActive(false);
                whiteMask.gameObject.SetActive(false);
                blackMask.gameObject.SetActive(true);

                return;
            }

            selectedIcon.gameObject.SetActive(true);
            blackMask.gameObject.SetActive(false);
            whiteMask.gameObject.SetActive(true);
            // 显示挑战按钮和奖励
            DemonCity.instance.AddCloseButton();

            // 添加副本挑战按钮
            enterBtn = DemonCity.instance.info.AddButton(DemonCity.instance.btEnter,
                                                         (index) =>
                                                         {
                                                             OnFight();
                                                             BtnEffectHint btnEffH = BtnEffectHint.Get(enterBtn.transform.FindChild("icon").gameObject);
                                                             if(btnEffH.isPlaying)
                                                                 btnEffH.Stop();
                                                         });

            // Any effect left running on the new enter button is stopped. It restarts only when
            // this is the current MaxStep and the run is not all finished.
            BtnEffectHint btnEffHint = BtnEffectHint.Get(enterBtn.transform.FindChild("icon").gameObject);
            if (btnEffHint.isPlaying)
                btnEffHint.Stop();
            Transform icon = enterBtn.transform.FindChild("icon");
            if (data.step == Logic.DemonCityM.MaxStep && !Logic.DemonCityM.AllFinished)
            {
                BtnEffectHint btnEffect = BtnEffectHint.Get(icon.gameObject);
                if (!btnEffect.isPlaying)
                    btnEffect.Play();
            }
            
            // 添加奖励按钮
            if (data.CanRecvBouns())
            {
                // 添加领取奖励的按钮
                int num = data.CanRecvBonusNum();
                // The bonus button sprite follows the number of claimable bonuses, capped at the
                // list size. For example, 5 claimable with 3 sprites picks btBonusList[2].
                if (num > DemonCity.instance.btBonusList.Count)
                    num = DemonCity.instance.btBonusList.Count;
                bonusBtn = DemonCity.instance.info.AddButton(DemonCity.instance.btBonusList[num - 1],
                                                             (index) =>
                                                             {
                                                                 OnBonus();
                                                                 BtnEffectHint btnEffect = BtnEffectHint.Get(bonusBtn.transform.FindChild("icon").gameObject);
                                                                 if(btnEffect.isPlaying)
                                                                     btnEffect.Stop();
                                                                 EffectHintTool.Get(gameObject).DetachEffect();
                                                             });
                BtnEffectHint btnEffect0 = BtnEffectHint.Get(bonusBtn.transform.FindChild("icon").gameObject);
                if(!btnEffect0.isPlaying)
                    btnEffect0.Play();
                
                EffectHintTool.Get(gameObject).AttachEffect("EffectPrefabs/ef_ui_008_1",
                                                    this.icon.transform.parent,
                                                    this.icon.transform.localPosition);
            }
            else
            {
                EffectHintTool.Get(gameObject).DetachEffect();
            }

            // 显示宝典厅信息
            SetInfo();
            // Tells the panel data which round is now current.
            DemonCity.instance.data.GetCurRound(data.index);
        }
    }

    private void OnFight()
    {
		// If the player is already in this round's room, the full-screen UI just closes.
		if (Logic.InstanceM.GetNameEn(Logic.AroundM.dbase.Query("current_room/rno", 0)).ToLower() ==
				data.En.ToLower())
		{
            FullScreenUICtr.Close();
			return;
		}

        var value = Logic.StatusM.QueryCondition(Logic.ME.user, "INSTANCE_TELEPORT");
        if (!data.EnterEnable)
            return;
        // Records a value of 5 under "world_map" before any entry attempt.
        Logic.ME.dbase.Set("world_map", 5);
        // Tower rounds carry a step and go through EnterTower. A step of -1 uses the teleport path
        // instead.
        if (data.step != -1)
        {
            EnterTower();
            return;
        }
        
        string value0 = data.Cn();
        if (Logic.ME.user.status.CheckStatus("INSTANCE_TELEPORT"))
        {
            // Teleports only when the teleport status names this round. Slot index 6 also clears
            // the world map's last instance.
            if (value != null && value.AsMapping["name"].AsString == value0)
            {
                if (data.index == 6)
                    WorldMapControl.lastInstance = string.Empty;
                Logic.Operation.CmdInstanceTeleport.Go();
                DemonCity.Hide();
            }
        }
    }

    private void EnterTower()
    {
        // Guards against repeated presses while the leave-then-enter sequence is pending.
        if (isDoing)
            return;
        isDoing = true;
        WorldMapControl.LeaveThenEnter(delegate
                                       {
                                           Logic.Operation.CmdEnterTaskInstance.Go("devil", data.step);
                                       });
    }

    private void OnBonus()
    {
        // Claims the reward for this round; the treasure counter is then refreshed from the
        // updated progress.
        DemonCity.instance.data.RecvCurBonus(data.index);
        if (DemonCity.instance.curTreasure != null)
            DemonCity.instance.curTreasure.SetProgress();
    }

    private void SetInfo()
    {
        var list = new System.Collections.Generic.List<string>();
        // The step description comes first, followed by one line per round bonus.
        list.Add(Logic.DemonCityM.FindDesc(data.step));
        list.AddRange(data.GetRoundBonusDesc());
        
        DemonCity.instance.info.scrollText.maxWidth = 760;
        DemonCity.instance.info.UpdateText(list);
    }
}
