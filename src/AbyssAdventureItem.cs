/*
 * Drives a single round entry in the abyss floor list: its icon, level, name, tag and masks, and
 * what happens when it is clicked or selected. Init binds it to the round with the same index in
 * AbyssAdventure.instance.data and draws its locked or unlocked look. Selecting an enterable entry
 * rebuilds the shared info panel's buttons (close, enter and, when a bonus is waiting, a bonus
 * button) and its text. Each entry also listens to the "ins_bonus" field so it can drop its bonus
 * glow once nothing is left to claim. Entering either runs the tower entry command or teleports to
 * the round.
 */
using UnityEngine;
using System.Collections.Generic;
using Logic;
using Logic.LPC;
using static Logic.Operation;

public class AbyssAdventureItem : MonoBehaviour {
	public UISprite background;
	public UISprite selectedIcon;
	public UITexture icon;
	public UILabel level;
	public UILabel instanceName;
    public UISprite blackMask;
    public UISprite whiteMask;
    public UITexture tagTexture;
	public UISprite tagLight;

	public InstanceMapRound data;

    GameObject bonusBtn;
    GameObject enterBtn;
    public bool isDoing;

    void Awake()
    {
        Scheduler.Call(() =>
        {
            // The key is the GameObject's instance ID, and OnDestroy removes the trigger with the
            // same key.
            Logic.ME.user.dbase.RegisterTriggerField(gameObject.GetInstanceID().ToString(),
                new string[] { "ins_bonus" }, new Task((object para, object[] list) =>
           {
               // Rounds are refreshed before CanRecvBouns is asked, so the check sees the new
               // bonus state.
               AbyssAdventure.instance.data.UpdateRounds();
               if (!(data.CanRecvBouns()))
               {
                   EffectHintTool.Get(gameObject).DetachEffect();
               }
           }));
            level.text = string.Empty;
            instanceName.text = string.Empty;
            background.GetComponent<CButton>().ClickHandler += OnClick;
        });
	}

	void OnClick(GameObject sender)
	{
		if (data == null)
		{
			return;
		}
        if (data.EnterEnable)
        {
            AbyssAdventure.instance.Selected = data.index;
        }
        else
        {
            // A click on a locked entry falls back to the highest-indexed entry that can be
            // entered.
            for (int i = AbyssAdventure.instance.items.Count - 1; i >= 0; i--)
            {
                AbyssAdventureItem item = AbyssAdventure.instance.items[i].GetComponent<AbyssAdventureItem>();
                if (item.data.EnterEnable)
                {
                    AbyssAdventure.instance.Selected = item.data.index;
                    break;
                }
            }
        }
	}

    void OnDestroy()
    {
        Scheduler.Call(() =>
        {
            if (Logic.ME.isInGame)
            {
                Logic.ME.user.dbase.RemoveTriggerField(gameObject.GetInstanceID().ToString());
            }
        });
    }

    public void Init(string instance, int index)
    {
        // Binds to the round whose index field matches the argument, not to the round at that list
        // position.
        foreach (InstanceMapRound i in AbyssAdventure.instance.data.rounds)
        {
            if (i.index == index)
            {
                data = i;
                break;
            }
        }
        if (data == null) throw new System.Exception("不应该走到这里");

        if (data.CanRecvBouns())
        {
            EffectHintTool.Get(gameObject).AttachEffect("EffectPrefabs/ef_ui_008_1", icon.transform.parent, icon.transform.localPosition);
        }
        else
        {
            EffectHintTool.Get(gameObject).DetachEffect();
        }
        
		level.text = "Lv." + data.Level;
        this.name = index.ToString();
        instanceName.text = data.Cn();

		// Tag conditions are checked independently in order, so when several match, the last one
		// decides the texture; tagList[0] is the default.
		tagTexture.mainTexture = AbyssAdventure.instance.tagList[0];
        
		if (data.CheckStatus(L.AbyssAdventureItem_2, 1) && data.CheckStatus(L.AbyssAdventureItem_3, 1) && data.CheckStatus(L.AbyssAdventureItem_4, 1))
        {
            tagTexture.mainTexture = AbyssAdventure.instance.tagList[0];
        }
        if (data.CheckStatus(L.AbyssAdventureItem_5, 1) && !data.CheckStatus(L.AbyssAdventureItem_6, 1) && !data.CheckStatus(L.AbyssAdventureItem_7, 1))
        {
            tagTexture.mainTexture = AbyssAdventure.instance.tagList[1];
        }
        if (data.CheckStatus(L.AbyssAdventureItem_8, 1) && data.CheckStatus(L.AbyssAdventureItem_9, 1) && !data.CheckStatus(L.AbyssAdventureItem_10, 1))
        {
            tagTexture.mainTexture = AbyssAdventure.instance.tagList[2];
        }
		if (data.CheckStatus(L.AbyssAdventureItem_11, 1) && data.CheckStatus(L.AbyssAdventureItem_12, 1) && data.CheckStatus(L.AbyssAdventureItem_13, 1))
        {
            tagTexture.mainTexture = AbyssAdventure.instance.tagList[3];
        }
        if (data.CheckStatus(L.AbyssAdventureItem_14, 1) && !data.CheckStatus(L.AbyssAdventureItem_15, 1) && data.CheckStatus(L.AbyssAdventureItem_16, 1))
        {
            tagTexture.mainTexture = AbyssAdventure.instance.tagList[4];
        }
                
        ResourceCtr.DownLoad("Textures/monsterIcon/monstericon_" + TextureLoader.GetGappIcon(data.Icon),
            delegate(UnityEngine.Object ob)
            {
                // The icon loads asynchronously, so the callback checks that the label texture
                // still exists.
                if (icon != null)icon.mainTexture = ob as Texture;
            });
        selectedIcon.gameObject.SetActive(false);

        Vector3 vec = blackMask.transform.localPosition;
		// Enterable entries get a highlight colour prefix and show their level and tag. Locked
		// entries get a grey prefix, hide both, and have the black mask set to a different depth.
		if (data.EnterEnable)
		{
            blackMask.transform.localPosition = new Vector3(vec.x, vec.y, 1);
            instanceName.text = "[ffc75a]" + instanceName.text;
			
            blackMask.gameObject.SetActive(true);
            tagTexture.gameObject.SetActive(true); 
            level.gameObject.SetActive(true);
			tagLight.gameObject.SetActive(true);
		}
		else
		{
            blackMask.transform.localPosition = new Vector3(vec.x, vec.y, -50);
            instanceName.text = "[8e8e8e]" + instanceName.text;
            blackMask.gameObject.SetActive(true);
            whiteMask.gameObject.SetActive(false);
            tagTexture.gameObject.SetActive(false);
            level.gameObject.SetActive(false);
			tagLight.gameObject.SetActive(false);
		}
		// Starts unselected; for enterable entries this shows the black mask and hides the
		// selection marker.
		Select = false;
	}
	
    public bool _select; 
	public bool Select
	{
		get
		{
			return _select;
		}
		set
		{
			_select = value;

			// The flag is stored even for locked entries, but they keep their look and never take
			// over the info panel.
			if (!data.EnterEnable)	return;

			if (!value)
			{
				selectedIcon.gameObject.SetActive(false);
                whiteMask.gameObject.SetActive(false);
                blackMask.gameObject.SetActive(true);
			}
			else
			{
				selectedIcon.gameObject.SetActive(true);
                blackMask.gameObject.SetActive(false);
                whiteMask.gameObject.SetActive(true);
			    AbyssAdventure.instance.title.ChangeClue(data.Title);

				// 添加选取按钮
                AbyssAdventure.instance.AddCloseButton();

				enterBtn = AbyssAdventure.instance.info.AddButton(AbyssAdventure.instance.btEnter,
				    delegate(int index)
				    {
				        OnFight();
                        BtnEffectHint effect_enter = BtnEffectHint.Get(enterBtn.transform.FindChild("icon").gameObject);
                        if (effect_enter.isPlaying)
                        {
                            effect_enter.Stop();
                        }
				    });

                // Any running effect on the enter button's icon is stopped first. It plays again
                // only when this round's step equals AbyssM.MaxStep.
                BtnEffectHint effect = BtnEffectHint.Get(enterBtn.transform.FindChild("icon").gameObject);
                if (effect.isPlaying)
                {
                    effect.Stop();
                }

                Transform tSprite = enterBtn.transform.FindChild("icon");
                if (data.step == AbyssM.MaxStep)
                {
                    BtnEffectHint sprite_effect = BtnEffectHint.Get(tSprite.gameObject);
                    if (!sprite_effect.isPlaying)
                    {
                        sprite_effect.Play();
                    }
                }

               

                if (data.CanRecvBouns())
                {
                    int num = data.CanRecvBonusNum();
                    // The bonus count chooses the button texture and is capped at the list size;
                    // for example, 5 claimable bonuses with 3 textures use btBonusList[2].
                    if (num > AbyssAdventure.instance.btBonusList.Count)
                    {
                        num = AbyssAdventure.instance.btBonusList.Count;
                    }
                    bonusBtn = AbyssAdventure.instance.info.AddButton(AbyssAdventure.instance.btBonusList[num - 1],
                        (int index) =>
                        {
                            OnBonus();
                            BtnEffectHint effect_bonus = BtnEffectHint.Get(bonusBtn.transform.FindChild("icon").gameObject);
                            if (effect_bonus.isPlaying)
                            {
                                effect_bonus.Stop();
                            }
                            EffectHintTool.Get(gameObject).DetachEffect();
                        });
                    BtnEffectHint bonus_sprite_effect = BtnEffectHint.Get(bonusBtn.transform.FindChild("icon").gameObject);
                    if (!bonus_sprite_effect.isPlaying)
                    {
                        bonus_sprite_effect.Play();
                    }

                    // 有奖励可领取时添加特效提醒
                    EffectHintTool.Get(gameObject).AttachEffect("EffectPrefabs/ef_ui_008_1", icon.transform.parent, icon.transform.localPosition);
                }
                else
                {
                    EffectHintTool.Get(gameObject).DetachEffect();
                }

                SetInfo();
				// Once the info text is set, the panel data is pointed at this round.
				AbyssAdventure.instance.data.GetCurRound(data.index);
			}
		}
	}

	void OnFight()
	{
        // When the player is already in this round's room, the full-screen UI is just closed.
        if (InstanceM.GetNameEn(AroundM.dbase.Query<int>("current_room/rno", 0)).ToLower() == data.En.ToLower())
        {
            FullScreenUICtr.Close();
            return;
        }
        
        LPCValue value = StatusM.QueryCondition(Logic.ME.user, "INSTANCE_TELEPORT");
        if (!data.EnterEnable)
        {
            return;
        }

		Logic.ME.dbase.Delete("world_map");

		// A step other than -1 means the tower is entered at that step. Otherwise entry only
		// happens as a teleport, when the player has the INSTANCE_TELEPORT status and its target
		// name equals this round's name.
		if (data.step != -1)
		{
			EnterTower();
			return;
		}

		string name = data.Cn();
        if (Logic.ME.user.status.CheckStatus("INSTANCE_TELEPORT") && value != null && value.AsMapping["name"].AsString == name)
        {
            if (data.index == 6)
            {
                WorldMapControl.lastInstance = string.Empty;
            }
            CmdInstanceTeleport.Go();
            AbyssAdventure.Hide();
            return;
        }
	}

    #region 进入通天塔
    void EnterTower()
    {
		// Once set, isDoing is not cleared anywhere in this class, so this item sends at most one
		// entry request.
		if (isDoing)	return;

		isDoing = true;
		// The current scene is left first, and the abyss entry command is sent with this round's
		// step afterwards.
		WorldMapControl.LeaveThenEnter(()=> 
			{
				CmdEnterTaskInstance.Go("abyss", data.step);
			});
    }		
    #endregion

    void OnBonus()
    {
        // The claim is keyed by this round's index in the shared panel data.
        AbyssAdventure.instance.data.RecvCurBonus(data.index);
    }

    void SetInfo()
    {
        List<string> infos = new List<string>();
        // The step description comes first, followed by one line for each bonus of the round;
        // maxWidth is set before UpdateText so the new text is laid out at that width.
        infos.Add(AbyssM.FindDesc(data.step));
        infos.AddRange(data.GetRoundBonusDesc());
        AbyssAdventure.instance.info.scrollText.maxWidth = 760;
        AbyssAdventure.instance.info.UpdateText(infos);
    }
}
