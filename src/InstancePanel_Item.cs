/*
 * Drives one round tile in the instance selection grid and the info area it fills in when
 * selected. Init finds this tile's round in InstancePanel2's round list and sets its flag, tag,
 * textures and mask. Setting Select to true rebuilds the shared panel's title, buttons and
 * description from that round. Those buttons start fighting, mop-up or bonus collection, after
 * checks on vigor, currency, attempts and where the player is. User-field triggers registered
 * under this object's instance ID refresh the tile when bonus or weekend mop-up data changes, and
 * OnDestroy removes them.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using Logic;
using Logic.LPC;
using static Logic.Operation;


public class InstancePanel_Item : MonoBehaviour
{
    public UITexture background;
    public UITexture icon;
    public UILabel level;
    public UILabel instanceName;
    public GameObject instanceNameMask;
    public UISlicedSprite mask;
    public UITexture tagTexture;
    public UISprite flag;

    /// <summary>
    /// Round shown by this tile, picked by index in Init; most members read it without a null
    /// check, so Init must run before Select or any button handler.
    /// </summary>
    public InstanceMapRound data;
    private GameObject bonusBtn;
    private GameObject enterBtn;
    /// <summary>
    /// Tick of the last enter or mop-up attempt; handlers return while fewer than 5000 ticks have
    /// passed since this value, and code that resets it to 0 lets the next attempt through.
    /// </summary>
    public int isDoing;

    //根据人物vip等级获取副本的挑战次数
    private int myVipLv
    {
        // Read fresh on every access, so the Elite attempt rules always use the current VIP level.
        get
        {
            return VipM.GetUserVipRankLevel();
        }
    }

    private int fightTimes
    {
        get
        {
            // Elite fights already used; callers compare it against a fixed allowance of 3, so 3 -
            // fightTimes is the free attempts left.
            return ME.user.QueryAttrib("elite_fight_times");
        }
    }

    private LPCValue remindTimes
    {
        get
        {
            // Recomputed on each access from VIP level and fights used. Callers compare element 0
            // with the gem balance as the price of an extra attempt, and use element 1 to decide
            // whether an extra attempt can be offered and to display it.
            return ScriptM.Formula<LPCValue>("CALC_ENTER_INSTANCE_COST", myVipLv, fightTimes);
        }
    }

    private int festFigTimes
    {
        get
        {
            // Per-round festival fight counts are kept in a mapping keyed by an absolute round
            // number, not by the tile's position on the page.
            LPCValue v = ME.user.Query("ac_ins_fight_times");
            // Five rounds per page: sort 2 on page 1 gives key 2 + 1 * 5 = 7.
            int index = data.GetSort() + InstancePanel2.curPage * 5;
            if (v != null && v.IsMapping && v.AsMapping.ContainsKey(index))
            {
                return v.AsMapping[index].AsInt;
            }
            // A missing field, a non-mapping value or a missing key all count as zero fights.
            return 0;
        }
    }

    private int festRemindTimes
    {
        get
        {
            // Can go below zero if more fights are recorded than the free allowance, so callers
            // test with <= 0.
            return InstanceM.FEST_FIGHT_FREE_TIMES - festFigTimes;
        }
    }

    private void Awake()
    {
        // Deferred through Scheduler.Call, so this setup and the click handler are attached later
        // rather than during Awake.
        Scheduler.Call(delegate()
        {
            // Trigger name is prefixed with this object's instance ID so every tile has its own
            // entry; OnDestroy removes it under the same name.
            ME.user.dbase.RegisterTriggerField((this.gameObject.GetInstanceID().ToString() + "ins_bonus"), new string[] { "ins_bonus" }, new Task(delegate(object para, object[] list)
            {
                // Clearing ti lifts OnBonus's 5000-tick lock as soon as the bonus field changes,
                // so the next bonus can be claimed at once.
                ti = 0;
                InstancePanel2.instance.data.UpdateRounds();
                if (!data.CanRecvBouns())
                {
                    // Removes the attention effect once this round has nothing left to claim.
                    EffectHintTool.Get(gameObject).DetachEffect();
                }
            }));

            // Blank the labels and hide the mask until Init fills them in.
            level.text = String.Empty;
            instanceName.text = String.Empty;
            mask.gameObject.SetActive(false);
            instanceName.lineWidth = 18;
            instanceNameMask.transform.localScale = new Vector3(28, 140, 1);
            background.GetComponent<CButton>().ClickHandler += delegate(GameObject sender)
            {
                // An enterable tile selects itself. A locked tile redirects the click to the
                // enterable tile nearest the end of the grid.
                if (data.EnterEnable)
                {
                    InstancePanel2.instance.Selected = data.index;
                }
                else
                {
                    Grid grid = InstancePanel2.instance.grid;
                    if (grid == null)
                    {
                        return;
                    }
                    // Scans from the last child down and stops at the first enterable one. With
                    // children 0 to 4 and only 0 to 2 enterable, clicking 4 selects 2. Nothing is
                    // selected if none is enterable.
                    for (var i = grid.children.Count - 1; i >= 0; i--)
                    {
                        InstancePanel_Item item = grid.children[i].GetComponent<InstancePanel_Item>();
                        if (item.data.EnterEnable)
                        {
                            InstancePanel2.instance.Selected = item.data.index;
                            break;
                        }
                    }
                }
            };
        });
    }


    void OnDestroy()
    {
        Scheduler.Call(delegate()
        {
            // Removal is skipped when the player is no longer in the game.
            if (ME.isInGame)
            {
                // Registered only by SetMoupBtn for WEEKEND rounds. The name is removed here for
                // every tile.
                ME.user.dbase.RemoveTriggerField((this.gameObject.GetInstanceID().ToString() + "activity_ins_mop_up"));
                ME.user.dbase.RemoveTriggerField((this.gameObject.GetInstanceID().ToString() + "ins_bonus"));
            }
        });

    }

    public void Init(string instance, int index)
    {
        // Takes the first round whose index matches; other matches are ignored.
        foreach (InstanceMapRound round in InstancePanel2.instance.data.rounds)
        {
            if (round.index == index)
            {
                data = round;
                break;
            }
        }
        // If no round matched and data was never set, the tile cannot work, so this throws.
        if (data == null)
        {
            throw new Exception("不应该走到这里");
        }

        // Flag priority: a claimable bonus comes first. Next comes the last enterable round, then
        // the round the player is currently inside. Otherwise the flag is hidden.
        if (data.CanRecvBouns())
        {
            EnableFlag("奖励图标小");
        }
        else if (data.Cn() != string.Empty && InstanceMapRound.LastCanEnterInstance(data.Cn()))
        {
            EnableFlag("攻击图标小");
        }
        else if (isInTheInstance())
        {
            EnableFlag("攻击图标小");
        }
        else
        {
            DisableFlag();
        }

        level.text = "Lv." + data.Level;
        // The GameObject name becomes the index string; StartMopup and SetEnterBtn later turn it
        // back into a number with Convert.ToInt32.
        name = index.ToString();
        instanceName.text = "[ffc75a]" + data.Cn();
        gameObject.transform.localScale = new Vector3(1f, 1f, 1f);

        // Default tag. The five checks below are independent, so when several match, the last
        // matching one sets the texture.
        tagTexture.mainTexture = InstancePanel2.instance.tagList[0];

        if (data.CheckStatus(L.InstancePanel_Item_5,1) && data.CheckStatus(L.InstancePanel_Item_6, 1) && data.CheckStatus(L.InstancePanel_Item_7, 1))
        {
            tagTexture.mainTexture = InstancePanel2.instance.tagList[0];
        }
        if (data.CheckStatus(L.InstancePanel_Item_8, 1) && !data.CheckStatus(L.InstancePanel_Item_9, 1) && !data.CheckStatus(L.InstancePanel_Item_10, 1))
        {
            tagTexture.mainTexture = InstancePanel2.instance.tagList[1];
        }
        if (data.CheckStatus(L.InstancePanel_Item_11, 1) && data.CheckStatus(L.InstancePanel_Item_12, 1) && !data.CheckStatus(L.InstancePanel_Item_13, 1))
        {
            tagTexture.mainTexture = InstancePanel2.instance.tagList[2];
        }
        if (data.CheckStatus(L.InstancePanel_Item_14, 1) && data.CheckStatus(L.InstancePanel_Item_15, 1) && data.CheckStatus(L.InstancePanel_Item_16, 1))
        {
            tagTexture.mainTexture = InstancePanel2.instance.tagList[3];
        }
        if (data.CheckStatus(L.InstancePanel_Item_17, 1) && !data.CheckStatus(L.InstancePanel_Item_18, 1) && data.CheckStatus(L.InstancePanel_Item_19, 1))
        {
            tagTexture.mainTexture = InstancePanel2.instance.tagList[4];
        }
        // Rounds with step -1 use the panel icon path. Any other step, as used for abyss tower
        // floors, uses the round's Texture.
        if (data.step == -1)
        {
            var path = string.Format("Textures/InstanceIcon/{0}", data.PanelIconPath);
            ResourceCtr.DownLoad(path, (UnityEngine.Object ob) =>
            {
                // Downloads finish later, and the tile may have been destroyed by then, so the
                // field is checked before use.
                if (background != null)
                {
                    background.mainTexture = ob as Texture;
                }
            }, ResourceCtr.PRIORITY.HIGHT);
        }
        else
        {
            ResourceCtr.DownLoad(string.Format("Textures/InstanceIcon/{0}", data.Texture), (UnityEngine.Object ob) =>
            {
                if (background != null)
                {
                    background.mainTexture = ob as Texture;
                }
            }, ResourceCtr.PRIORITY.HIGHT);
        }
        ResourceCtr.DownLoad("Textures/monsterIcon/monstericon_" + TextureLoader.GetGappIcon(data.Icon), (UnityEngine.Object ob) =>
        {
            if (icon != null)
            {
                icon.mainTexture = ob as Texture;
            }
        }, ResourceCtr.PRIORITY.NORMAL);

        // Locked rounds keep a dark mask. Select=false below returns early for them, so this mask
        // stays until enterable.
        if (data.EnterEnable)
        {
            mask.gameObject.SetActive(false);
        }
        else
        {
            mask.gameObject.SetActive(true);
            mask.spriteName = "黑色遮罩";

        }
        // Resets scale and hides the mask for enterable tiles, so a freshly initialised tile never
        // looks selected.
        Select = false;

    }

    /// <summary>
    /// Write-only. Setting it on a locked round does nothing. True highlights the tile and rebuilds
    /// the shared info panel; false only removes the highlight.
    /// </summary>
    public bool Select
    {
        set
        {
            if (!data.EnterEnable)
            {
                return;
            }
            if (!value)
            {
                mask.gameObject.SetActive(false);
                transform.localScale = Vector3.one;
                return;
            }
            mask.gameObject.SetActive(true);
            mask.spriteName = "关卡选中遮罩";
            transform.localScale = Vector3.one * 1.1f;

            // Other listeners are told a tile was selected before this tile fills the title,
            // buttons and description.
            UIRoot.Broadcast("InstancePanelItemSelected");
            SetTitle();
            InstancePanel2.instance.AddCloseButton();
            // 按钮
            SetEnterBtn();
            SetMoupBtn();
            SetBonusBtn();
            // 信息
            SetInfo();
            InstancePanel2.instance.data.GetCurRound(data.index);
        }
    }

    private void StarFight()
    {
        // The pulse on the enter button is stopped after the attempt, whatever OnFight decided.
        OnFight();
        BtnEffectHint h = BtnEffectHint.Get(enterBtn.transform.FindChild("icon").gameObject);
        if (h.isPlaying)
        {
            h.Stop();
        }
    }

    private void OnFight()
    {
        // These three modes refuse to start when the bag is full; other modes skip this check.
        if ((InstancePanel2.instance.instanceType == InstanceM.InstanceType.Elite || InstancePanel2.instance.instanceType == InstanceM.InstanceType.FestivalActivity || InstancePanel2.instance.instanceType == InstanceM.InstanceType.NORMAL) && ME.IsBaggageFull)
        {
            MessageM.ShowMessage(L.InstancePanel_Item_63);
            return;
        }

        NewBie.RecordNewbieOp("EnterInstance", data.En);

        // On that platform, level statistics are reported through a page-side JavaScript call
        // before entering.
        if (WebUrlM.platform2 == "kongregate")
        {
            Application.ExternalCall("QCSendKongregate", string.Format("http://stats.example/kongregate.do?gname=statisticsil&category=level&uid={0}&value={1}", WebUrlM.account, ME.user.QueryAttrib("level")));
            if (InstanceM.CheckChapterFinished("AmazonCanyon"))
            {
                Application.ExternalCall("QCSendKongregate", string.Format("http://stats.example/kongregate.do?gname=statisticsil&category=Hippolyta&uid={0}&value={1}", WebUrlM.account, 1));
            }
        }

        // If the player already stands in this round's instance, the panel just closes and nothing
        // is entered.
        if (InstanceM.GetNameEn(AroundM.dbase.Query("current_room/rno", 0)).ToLower() == data.En.ToLower())
        {
            FullScreenUICtr.Close();
            return;
        }

        int moveVigor = data.Vigor;
        int vigor = ME.user.QueryAttrib("vigor");
        string instanceName = string.Empty;
        LPCValue tele = StatusM.QueryCondition(ME.user, "INSTANCE_TELEPORT");
        if (tele != null)
        {
            instanceName = tele.AsMapping["name"].AsString;
        }
        //如果精力不够提示,并且跳转的不是当前的副本
        if (moveVigor > vigor && (string.IsNullOrEmpty(instanceName) || instanceName != data.Cn()))
        {
            App.alart.Show("[d9d9d9]" + L.InstancePanel_Item_26 + "[b6ff83]" + L.InstancePanel_Item_27);
            return;
        }
        if (!data.EnterEnable)
        {
            return;
        }
        // The stored world map state is cleared before any entry path below runs.
        ME.dbase.Delete("world_map");
        // Any step other than -1 marks a tower floor, which uses a separate enter command.
        if (data.step != -1)
        {
            EnterTower();
            return;
        }
        string roundName = data.Cn();
        if (ME.user.status.CheckStatus("INSTANCE_TELEPORT"))
        {
            // A teleport aimed at this round is used directly instead of a fresh entry.
            if (tele != null && tele.AsMapping["name"].AsString == roundName)
            {
                if (data.index == 6)
                {
                    WorldMapControl.lastInstance = string.Empty;
                }
                CmdInstanceTeleport.Go();
                InstancePanel2.Hide();
                return;
            }
            // A teleport to a different round needs confirmation, because EnterMap enters this
            // round instead.
            if (tele != null)
            {
                MenuFactory.ShowBoolDialog(string.Format(L.InstancePanel_Item_28, roundName, "[d9d9d9]", "[b6ff83]", data.Vigor), string.Format(L.InstancePanel_Item_29, InstanceM.GetOriginalName(tele.AsMapping["name"].AsString), "[d9d9d9]"), delegate(GameObject dialog)
                {
                    EnterMap();
                });
                return;
            }
        }
        // Being inside another instance room also asks for confirmation before leaving it.
        if (InstanceM.GetNameEn(AroundM.dbase.Query("current_room/rno", 0)).ToLower() != String.Empty && InstanceM.IsInstanceRoom(AroundM.dbase.Query("current_room/rno", 0)))
        {
            MenuFactory.ShowBoolDialog(string.Format(L.InstancePanel_Item_30, roundName, "[d9d9d9]", "[b6ff83]", data.Vigor), string.Format(L.InstancePanel_Item_31, InstanceM.GetOriginalName(InstanceM.GetNameCN(AroundM.dbase.Query("current_room/rno", 0))), "[d9d9d9]"), delegate(GameObject dialog)
            {
                EnterMap();
            });
            return;
        }

        EnterMap();
    }

    private void EnterMap()
    {


        // Festival rounds stop here when the free fights are used up. This is checked again here
        // because the confirmation dialogs in OnFight can reach this method later.
        if (InstancePanel2.instance.instanceType == InstanceM.InstanceType.FestivalActivity)
        {
            if (festRemindTimes <= 0)
            {
                MessageM.ShowMessage(L.InstancePanel_Item_46);
                return;
            }
        }

        int moveVigor = data.Vigor;
        int vigor = ME.user.QueryAttrib("vigor");
        if (moveVigor > vigor)
        {
            App.alart.Show("[d9d9d9]" + L.InstancePanel_Item_32 + "[b6ff83]" + L.InstancePanel_Item_33);
            return;
        }
        // Stops repeated taps: a second call within 5000 ticks of the last one is dropped.
        if (GameUtil.Tick - this.isDoing < 5000)
        {
            return;
        }
        this.isDoing = GameUtil.Tick;
        // The world map is left before the enter command is sent. The round name and index are
        // recorded for later code in the callback.
        WorldMapControl.LeaveThenEnter(delegate()
        {
            CmdEnterInstance.Go(data.Cn());     //进入副本
            InstanceM.lastRoundIndex = data.index;
            InstanceM.lastInstanceName = data.Cn();
            SoundPlay.StopByType("world");
            // Moves the newbie guide from step 390 to 400 after the first instance entry.
            if (NewBie.Step == 390)
            {
                CmdNewbieChangeState.Go(400);
            }
        });
    }

    private void EnterTower()
    {
        if (GameUtil.Tick - isDoing < 5000)
        {
            return;
        }
        isDoing = 0;
        WorldMapControl.LeaveThenEnter(delegate()
        {
            // data.step selects the tower floor to enter.
            CmdEnterTaskInstance.Go("abyss", data.step);
        });
    }

    void OnMopupCost(bool isActivity = false)
    {
        // 精力不够
        int moveVigor = data.Vigor;
        int vigor = ME.user.QueryAttrib("vigor");
        if (moveVigor > vigor)
        {
            App.alart.Show("[d9d9d9]" + L.InstancePanel_Item_34 + "[b6ff83]" + L.InstancePanel_Item_35);
            return;
        }
        // Cost arrays hold a currency name at 0 and an amount at 1. Activity mop-ups have their
        // own cost.
        LPCArray arr = isActivity ? data.AcMopupCost : data.MopupCost;

        // 银币不够 
        if (InstancePanel2.instance.instanceType != InstanceM.InstanceType.FestivalActivity)
        {
            // Short of silver opens the exchange dialog; short of gems opens recharge.
            if (arr[0].AsString == "money" && arr[1].AsInt > ME.user.QueryAttrib("money"))
            {
                MenuFactory.ShowMoneyExcDialog(L.InstancePanel_Item_36, null, null);
                return;
            }
            if (arr[0].AsString == "gem" && arr[1].AsInt > ME.user.QueryGem())
            {
                MenuFactory.ShowRechargeDialog();
                return;
            }
        }

        if (GameUtil.Tick - this.isDoing < 5000)
        {
            return;
        }
        this.isDoing = 0;
        if (InstancePanel2.instance.instanceType == InstanceM.InstanceType.Elite)
        {
            // Below VIP 3 there are only the 3 free Elite attempts.
            if (myVipLv < 3)
            {
                //根据玩家vip等级获取次数
                if (3 - fightTimes == 0)
                {
                    MessageM.ShowMessage(L.InstancePanel_Item_54);
                    return;
                }
            }
            else
            {
                // At VIP 3 or higher, once the free attempts are used, extra ones can be bought
                // when remindTimes offers any.
                if (3 - fightTimes <= 0)
                {
                    //根据人物vip等级获取副本的挑战次数
                    if (remindTimes.AsArray[1].AsInt == 0)
                    {
                        MessageM.ShowMessage(L.InstancePanel_Item_55);
                    }
                    else
                    {
                        MenuFactory.ShowBoolDialog(string.Empty, string.Format(L.InstancePanel_Item_56, remindTimes.AsArray[0].AsInt, remindTimes.AsArray[1].AsInt), delegate(GameObject Dialog)
                        {
                            int costGold = 0;
                            if (arr[0].AsString == "gem")
                            {
                                costGold = arr[1].AsInt;
                            }

                            // The gem check adds the mop-up's own gem cost to the attempt price.
                            // With remindTimes [20, 2] and a mop-up costing 10 gems, 30 gems are
                            // needed.
                            if (ME.user.QueryGem() < remindTimes.AsArray[0].AsInt + costGold)
                            {
                                MenuFactory.ShowRechargeDialog();
                                return;
                            }
                            StartMopup(isActivity);
                        });
                    }
                    return;
                }
            }
        }
        else if (InstancePanel2.instance.instanceType == InstanceM.InstanceType.FestivalActivity)
        {
            if (festRemindTimes <= 0)
            {
                MessageM.ShowMessage(L.InstancePanel_Item_46);
                return;
            }
        }

        StartMopup(isActivity);
    }

    private void StartMopup(bool isActivity = false)
    {
        // Unlike OnFight, FestivalActivity is not blocked here by a full bag.
        if ((InstancePanel2.instance.instanceType == InstanceM.InstanceType.Elite || InstancePanel2.instance.instanceType == InstanceM.InstanceType.NORMAL) && ME.IsBaggageFull)
        {
            MessageM.ShowMessage(L.InstancePanel_Item_68);
            return;
        }

        string instanceName = string.Empty;
        LPCValue tele = StatusM.QueryCondition(ME.user, "INSTANCE_TELEPORT");
        if (tele != null)
        {
            instanceName = tele.AsMapping["name"].AsString;
        }
        // A pending teleport, or standing inside an instance room that is not the world map, means
        // the player must leave first. The dialog is shown only when a last instance name is
        // known.
        if (!string.IsNullOrEmpty(instanceName) || (InstanceM.IsInInstance() && !RoomM.IsWorldMap(AroundM.dbase.Query("current_room/rno", 0))))
        {
            //跳转副本，退出当前副本
            if (!string.IsNullOrEmpty(InstanceM.lastInstanceName))
            {
                MenuFactory.ShowBoolDialog(string.Format(L.InstancePanel_Item_38, data.Cn(), "[d9d9d9]"), string.Format(L.InstancePanel_Item_39, InstanceM.lastInstanceName, "[d9d9d9]"), delegate(GameObject dialog)
                {

                    // The index is remembered before leaving, so the panel can come back to this
                    // tile.
                    InstancePanel2.lastIndex = Convert.ToInt32(name);
                    WorldMapControl.LeaveThenEnter(delegate()
                    {
                        // Scene, mop-up round and mop-up flag are set before the command is sent,
                        // so handlers for its result can read them.
                        SceneM.currScene = "Instance";
                        InstanceM.mopData = data;
                        InstanceM.isMop = true;
                        if (isActivity)
                        {
                            CmdActivityInstanceMopUp.Go(data.Cn());
                        }
                        else
                        {
                            CmdInstanceMopUp.Go(data.Cn());
                        }
                        PlayBonusSound();
                    });

                });
                isDoing = 0;
                return;
            }
        }
        InstanceM.mopData = data;
        InstanceM.isMop = true;
        if (isActivity)
        {
            CmdActivityInstanceMopUp.Go(data.Cn());
        }
        else
        {
            CmdInstanceMopUp.Go(data.Cn());
        }
        PlayBonusSound();

        InstancePanel2.lastIndex = Convert.ToInt32(name);

        if (!isActivity)
        {
            NewBie.RecordNewbieOp("InstanceMopUp", data.En);
            // For normal mop-ups the panel is blocked and every button is greyed while the result
            // is pending.
            InstancePanel2.instance.forbidden_panel.SetActive(true);
            CButton[] cbs = InstancePanel2.instance.gameObject.GetComponentsInChildren<CButton>();
            foreach (var btn in cbs)
            {
                GrayCtr.StartGray(btn.gameObject);
            }

            // A timer created with 1 then brings back the first info button, ungreyed and moved to
            // z -210, so it stands out from the greyed panel.
            new Timer(null, 1, new Task(delegate(object para, object[] list)
            {
                if (InstancePanel2.instance != null && InstancePanel2.instance.info.GetButton(0) != null)
                {
                    var button = InstancePanel2.instance.info.GetButton(0);
                    if (button.GetComponentInChildren<CButton>() != null)
                    {
                        GrayCtr.StopGray(button.GetComponentInChildren<CButton>().gameObject);
                    }
                    button.transform.localPosition = new Vector3(button.transform.localPosition.x, button.transform.localPosition.y, -210);
                }
            }));

        }
    }

    private void PlayBonusSound()
    {
        SoundPlay.Stop();
        SoundPlay.Play("instance_bonus");
    }

    private int ti = 0;
    void OnBonus()
    {
        // Separate lock from isDoing. The bonus trigger in Awake resets it to 0.
        if (GameUtil.Tick - ti < 5000)
        {
            return;
        }
        ti = GameUtil.Tick;
        // Claims the bonus of this round through the shared panel data; the ins_bonus field
        // trigger then refreshes rounds.
        InstancePanel2.instance.data.RecvCurBonus(data.index);
        NewBie.RecordNewbieOp("InstanceBonus", data.En);
    }
    void SetInfo()
    {
        String name = data.Cn();
        List<string> list = new List<string>();
        List<string> clist = InstanceM.GetDesc(name);
        // Mop-up cost text is appended to the last line of the round description rather than added
        // as its own line.
        var cidx = clist.Count - 1;
        if (data.MopupEnable)
        {
            LPCArray arr = data.MopupCost;
            string c = string.Empty;
            // Only money and gem get a currency label; any other type leaves it empty.
            if (arr[0].AsString == "money")
            {
                c = L.InstancePanel_Item_40;
            }
            else if (arr[0].AsString == "gem")
            {
                c = L.InstancePanel_Item_41;
            }
            // Blank line ahead of the description lines.
            list.Add(string.Empty);
            if (InstancePanel2.instance.instanceType == InstanceM.InstanceType.Elite)
            {
                // Elite text has no remaining mop-up count, since Elite limits come from fight
                // attempts instead.
                clist[cidx] += string.Format(L.InstancePanel_Item_57, "[8e8e8e]" ,arr[1].AsInt, c);
            }
            else
            {
                clist[cidx] += string.Format(L.InstancePanel_Item_42,"[8e8e8e]", arr[1].AsInt, c, data.MopupRemain);
            }
        }
        // Only these four modes show clist, and only there is the cost text seen. ABYSS shows the
        // floor text, and WILDERNESS asks InstanceM for the description again.
        if (InstancePanel2.instance.instanceType == InstanceM.InstanceType.NORMAL || InstancePanel2.instance.instanceType == InstanceM.InstanceType.Elite || InstancePanel2.instance.instanceType == InstanceM.InstanceType.FestivalActivity || InstancePanel2.instance.instanceType == InstanceM.InstanceType.WEEKEND)
        {
            list.AddRange(clist);
        }
        if (InstancePanel2.instance.instanceType == InstanceM.InstanceType.ABYSS)
        {
            list.Add(AbyssM.FindDesc(data.step));
        }

        if (InstancePanel2.instance.instanceType == InstanceM.InstanceType.WILDERNESS)
        {
            list.AddRange(InstanceM.GetDesc(name));
        }


        // Blank line separating the description from the bonus lines.
        list.Add(string.Empty);
        list.AddRange(data.GetRoundBonusDesc());
        InstancePanel2.instance.info.UpdateText(list);
    }

    private bool isInTheInstance()
    {
        return InstanceM.isInTheInstance(data);
    }

    void EnableFlag(string flagName)
    {
        // The parent is switched on as well, because DisableFlag hides the parent rather than the
        // flag.
        flag.transform.parent.gameObject.SetActive(true);
        flag.gameObject.SetActive(true);
        flag.spriteName = flagName;
    }

    void DisableFlag()
    {
        flag.transform.parent.gameObject.SetActive(false);
        // Also drops any attention effect on the flag so it does not stay after hiding.
        EffectHintTool.Get(flag.gameObject).DetachEffect();
    }

    void EnterBtnClick()
    {
        // Elite attempt limits apply only when starting fresh; continuing an Elite round the
        // player is in goes straight to the fight.
        if (InstancePanel2.instance.instanceType == InstanceM.InstanceType.Elite && !isInTheInstance())
        {
            if (myVipLv < 3)
            {
                //根据玩家vip等级获取次数
                if (3 - fightTimes <= 0)
                {
                    MessageM.ShowMessage(L.InstancePanel_Item_46);
                }
                else
                {
                    StarFight();
                }
            }
            else
            {
                if (3 - fightTimes <= 0)
                {
                    //根据人物vip等级获取副本的挑战次数
                    if (remindTimes.AsArray[1].AsInt > 0)
                    {
                        MenuFactory.ShowBoolDialog(string.Empty, string.Format(L.InstancePanel_Item_47, remindTimes.AsArray[0].AsInt, remindTimes.AsArray[1].AsInt), delegate(GameObject Dialog)
                        {
                            // Here only the attempt price is checked, because entering has no gem
                            // mop-up cost.
                            if (ME.user.QueryGem() < remindTimes.AsArray[0].AsInt)
                            {
                                MenuFactory.ShowRechargeDialog();
                                return;
                            }

                            StarFight();
                        });
                    }
                    else
                    {
                        MessageM.ShowMessage(L.InstancePanel_Item_49);
                    }
                    return;
                }
                else
                {
                    StarFight();
                }
            }
        }
        else
        {
            StarFight();
            // Set only on this branch; Elite entries that pass the attempt checks do not set it.
            InstancePanel2.instance.IsOpenInstance = true;
        }
    }

    private void SetTitle()
    {
        // Tower floors show just their title. Other rounds add vigor cost and, for Elite and
        // festival, attempts left.
        if (data.step == -1)
        {
            if (InstancePanel2.instance.instanceType == InstanceM.InstanceType.Elite)
            {
                // Example: 1 fight used shows 3 - 1 = 2 free attempts.
                if (fightTimes < 3)
                {
                    InstancePanel2.instance.title.ChangeClue(string.Format(L.InstancePanel_Item_43, data.Title, 3 - fightTimes, data.Vigor));
                }
                else
                {
                    // Past the free attempts, VIP 3 or higher shows the purchasable count; lower
                    // VIP shows neither count.
                    if (myVipLv >= 3)
                    {
                        InstancePanel2.instance.title.ChangeClue(string.Format(L.InstancePanel_Item_44, data.Title, remindTimes.AsArray[1].ToString(), data.Vigor));
                    }
                    else
                    {
                        InstancePanel2.instance.title.ChangeClue(string.Format(L.InstancePanel_Item_45, data.Title, data.Vigor));
                    }
                }
            }
            else if (InstancePanel2.instance.instanceType == InstanceM.InstanceType.FestivalActivity)
            {
                string str = string.Empty;
                // With no festival fights left, a fixed suffix replaces the count and vigor text.
                if (festRemindTimes <= 0)
                {
                    str = data.Title + L.InstancePanel_Item_65;
                }
                else
                {
                    str = string.Format(L.InstancePanel_Item_66, data.Title, festRemindTimes, data.Vigor);
                }
                InstancePanel2.instance.title.ChangeClue(str);
            }
            else
            {
                InstancePanel2.instance.title.ChangeClue(string.Format(L.InstancePanel_Item_22, data.Title, data.Vigor));
            }
        }
        else
        {
            InstancePanel2.instance.title.ChangeClue(data.Title);
        }

    }

    private void SetEnterBtn()
    {
        Texture texture = null;
        if (InstancePanel2.instance.instanceType == InstanceM.InstanceType.FestivalActivity)
        {
            texture = InstancePanel2.instance.btFight;
        }
        else
        {
            texture = InstancePanel2.instance.btEnter;
        }

        // The added button object is kept so StarFight can stop its pulse later.
        enterBtn = InstancePanel2.instance.info.AddButton(texture, delegate(int index)
        {
            EnterBtnClick();
        });

        // Any pulse left from before is stopped first, so it plays again only when the checks
        // below call for it.
        BtnEffectHint eh1 = BtnEffectHint.Get(enterBtn.transform.FindChild("icon").gameObject);
        if (eh1.isPlaying)
        {
            eh1.Stop();
        }

        Transform tfm = enterBtn.transform.FindChild("icon");

        if ((InstancePanel2.instance.instanceType == InstanceM.InstanceType.NORMAL || InstancePanel2.instance.instanceType == InstanceM.InstanceType.Elite || InstancePanel2.instance.instanceType == InstanceM.InstanceType.WILDERNESS || InstancePanel2.instance.instanceType == InstanceM.InstanceType.FestivalActivity || InstancePanel2.instance.instanceType == InstanceM.InstanceType.WEEKEND))
        {
            // Inside this round already, the button switches to the continue texture and pulses.
            // The index is also remembered for the panel.
            if (isInTheInstance())
            {
                InstancePanel2.lastIndex = Convert.ToInt32(name);

                tfm.GetComponent<UITexture>().mainTexture = InstancePanel2.instance.btContinue;
                BtnEffectHint eh = BtnEffectHint.Get(tfm.gameObject);
                if (!eh.isPlaying)
                {
                    eh.Play();
                }
                EnableFlag("攻击图标小");
            }
            else if (data.Cn() != string.Empty)
            {
                if (InstancePanel2.instance.instanceType == InstanceM.InstanceType.FestivalActivity)
                {
                    // In festival mode, rounds whose sort is below the player's ac_ins_cp value
                    // get no pulse or flag. Other modes pulse only the last enterable round.
                    if (data.GetSort() < ME.user.QueryAttrib("ac_ins_cp"))
                    {
                        return;
                    }
                }
                else
                {
                    if (!InstanceMapRound.LastCanEnterInstance(data.Cn()))
                    {
                        return;
                    }
                }

                BtnEffectHint eh = BtnEffectHint.Get(tfm.gameObject);
                if (!eh.isPlaying)
                {
                    eh.Play();
                }
                EnableFlag("攻击图标小");
            }

        }
        else if (InstancePanel2.instance.instanceType == InstanceM.InstanceType.ABYSS)
        {
            // In the abyss only the highest step pulses.
            if (data.step == AbyssM.MaxStep)
            {
                BtnEffectHint eh = BtnEffectHint.Get(tfm.gameObject);
                if (!eh.isPlaying)
                {
                    eh.Play();
                }
            }
        }

    }
    private void SetMoupBtn()
    {
        if (data.MopupEnable && data != null)
        {
            string instanceName = string.Empty;
            LPCValue tele = StatusM.QueryCondition(ME.user, "INSTANCE_TELEPORT");
            if (tele != null)
            {
                instanceName = tele.AsMapping["name"].AsString;
            }
            // No mop-up button while standing in this round's instance, or while a teleport
            // targets it.
            if (InstanceM.GetNameEn(AroundM.dbase.Query("current_room/rno", 0)).ToLower() != data.En.ToLower())
            {
                if (!(!string.IsNullOrEmpty(instanceName) && instanceName.Equals(data.Cn())))
                {
                    GameObject bt = InstancePanel2.instance.info.AddButton(InstancePanel2.instance.btMopup, delegate(int index)
                    {
                        // The click does nothing once no mop-ups remain, even though the button
                        // exists.
                        if (data.MopupRemain > 0)
                        {
                            OnMopupCost();
                        }
                    });
                    if (data.MopupRemain > 0)
                    {
                        InstancePanel2.instance.info.EnableButton(2, true);

                        LPCArray arr = data.MopupCost;
                        // Any currency other than money is shown with the gem icon.
                        if (arr[0].AsString == "money")
                        {
                            InstancePanel2.instance.info.SetButtonCost(2, arr[1].AsInt, InstancePanel2.instance.iconMoney);
                        }
                        else
                        {
                            InstancePanel2.instance.info.SetButtonCost(2, arr[1].AsInt, InstancePanel2.instance.iconGem);
                        }
                    }
                    else
                    {
                        InstancePanel2.instance.info.EnableButton(2, false);
                    }
                    if (bt != null)
                    {
                        BtnEffectHint eh = BtnEffectHint.Get(bt.transform.FindChild("icon").gameObject);
                        if (eh.isPlaying)
                        {
                            eh.Stop();
                        }
                    }
                }
            }
        }
        else if (InstancePanel2.instance.instanceType == InstanceM.InstanceType.FestivalActivity)
        {
            // Festival mop-ups are shown as free, and their click passes true so the activity cost
            // and command are used.
            if (InstanceM.AcMopUpEnable(data.index + 1, InstancePanel2.instance.instanceName, InstancePanel2.instance.instanceType))
            {
                GameObject bt = InstancePanel2.instance.info.AddButton(InstancePanel2.instance.btMopup, delegate(int index)
                {
                    OnMopupCost(true);
                });
                InstancePanel2.instance.info.SetButtonShowFree(2);
                if (bt != null)
                {
                    BtnEffectHint eh = BtnEffectHint.Get(bt.transform.FindChild("icon").gameObject);
                    if (eh.isPlaying)
                    {
                        eh.Stop();
                    }
                }
            }
        }

        else if (InstancePanel2.instance.instanceType == InstanceM.InstanceType.WEEKEND)
        {
            // InstanceM is given index + 1, not index.
            if (InstanceM.AcMopUpEnable(data.index + 1, InstancePanel2.instance.instanceName, InstancePanel2.instance.instanceType))
            {
                GameObject bt = InstancePanel2.instance.info.AddButton(InstancePanel2.instance.btMopup, delegate(int index)
                {
                    // Daily weekend mop-ups are checked on click as well as when displayed.
                    if (InstanceM.TodayAcMopUpTimes() > 0)
                    {
                        OnMopupCost(true);
                    }
                });
                UpdataonMopupCost();
                string idStr = this.gameObject.GetInstanceID().ToString();
                // Keeps the button state in step with the activity_ins_mop_up field. OnDestroy
                // removes this trigger by the same name.
                ME.user.dbase.RegisterTriggerField((idStr + "activity_ins_mop_up"), new string[] { "activity_ins_mop_up" }, new Task(delegate(object para, object[] list)
                {
                    UpdataonMopupCost();
                }));
                if (bt != null)
                {
                    BtnEffectHint eh = BtnEffectHint.Get(bt.transform.FindChild("icon").gameObject);
                    if (eh.isPlaying)
                    {
                        eh.Stop();
                    }
                }
            }
        }
    }


    /// <summary>
    /// Enables the mop-up button and shows the activity cost while daily mop-ups remain; otherwise
    /// the button is disabled.
    /// </summary>
    private void UpdataonMopupCost()
    {
        if (InstanceM.TodayAcMopUpTimes() > 0)
        {

            InstancePanel2.instance.info.EnableButton(2, true);
            LPCArray arr = data.AcMopupCost;
            if (arr[0].AsString == "money")
            {
                InstancePanel2.instance.info.SetButtonCost(2, arr[1].AsInt, InstancePanel2.instance.iconMoney);
            }
            else
            {
                InstancePanel2.instance.info.SetButtonCost(2, arr[1].AsInt, InstancePanel2.instance.iconGem);
            }
        }
        else
        {
            InstancePanel2.instance.info.EnableButton(2, false);
        }
    }
    private void SetBonusBtn()
    {
        if (data.CanRecvBouns())
        {
            // The texture is picked by how many bonuses can be claimed, capped at the list size.
            // With 5 claimable and 3 textures, n becomes 3 and index 2 is used.
            int n = data.CanRecvBonusNum();
            if (n > InstancePanel2.instance.btBonusList.Count)
            {
                n = InstancePanel2.instance.btBonusList.Count;
            }
            bonusBtn = InstancePanel2.instance.info.AddButton(InstancePanel2.instance.btBonusList[n - 1], delegate(int idx)
            {
                // The icon's world position is broadcast with the claim.
                UIRoot.Broadcast("OnReceiveTreatureKeyEventHandler", icon.transform.position);
                OnBonus();
            });
            //给领取按钮添加闪烁提示
            BtnEffectHint eh = BtnEffectHint.Get(bonusBtn.transform.FindChild("icon").gameObject);
            if (!eh.isPlaying)
            {
                eh.Play();
            }
        }

        // The flag is updated here too, because Select can run after the claimable state has
        // changed since Init.
        if (data.CanRecvBouns())
        {
            EnableFlag("奖励图标小");
        }
        // The flag is hidden only when none of Init's three flag reasons hold.
        if (!data.CanRecvBouns() && !isInTheInstance() && !InstanceMapRound.LastCanEnterInstance(data.Cn()))
        {
            DisableFlag();
        }
    }
}
