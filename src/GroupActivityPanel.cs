/*
 * Drives a group activity menu: menu buttons load prefabs under a parent found by name, the group
 * button's label follows the player's leader status, and the shared info panel gets announce,
 * replace-leader, jigsaw and rename buttons. It also shows the HumanInvade countdown or join
 * prompt. Awake registers database trigger fields and message hooks under keys built from this
 * object's instance ID, and OnDestroy removes them under the same keys, so the strings must stay
 * identical in both places. OnEnable rebuilds the info panel's button row on each show, and later
 * notifications add or remove single buttons in it.
 */
using System.Collections.Generic;
using System;
using UnityEngine;
using Logic;
using Logic.LPC;
using static Logic.Operation;

public class GroupActivityPanel : MonoBehaviour
{
	public List<GameObject> menus;
	public List<UILabel> Tips;
	/// <summary>
	/// Texts for the Tips labels, assigned by index in SetTips; since SetTips reads TipsLab[i] for
	/// each Tips index, Tips may hold at most six entries.
	/// </summary>
	private List<string> TipsLab = new List<string>()
	{
		L.GroupActivityPanel_7, L.GroupActivityPanel_8, L.GroupActivityPanel_9, L.GroupActivityPanel_10,L.GroupActivityPanel_11,L.GroupActivityPanel_12
	};
	
	public CButton createBtn;
	/// <summary>
	/// Rename button currently in the info panel, or null; ShowReNameBtn destroys it before
	/// deciding whether to add a new one, so at most one is tracked here.
	/// </summary>
	private GameObject reNameBtn;

	void Awake()
	{
		Scheduler.Call(() =>
		{
			createBtn.ClickHandler += CreateGroup;
			SetTips();
			// 打开菜单面板
			for (int i = 0; i < menus.Count; i++)
			{
				menus[i].GetComponent<CButton>().ClickHandler += OpanPanel;
			}

			HumanInvadeHint();
			// Leader status decides the group button's text, so it is re-labelled whenever the
			// gang_relations field changes.
			ME.user.dbase.RegisterTriggerField(gameObject.GetInstanceID().ToString(), new string[]
			{
				"gang_relations"
			}, new Task(delegate(object para, object[] list)
			{
				InitCreateBtn();
			}));
			// 注册帮派信息更新
			MsgM.RegisterDoneHook("msg_notify_group_info", gameObject.GetInstanceID().ToString() + "GroupActivityPanel.cs",
				delegate(string cmd, LPCValue para)
				{
					// Each group info notification refreshes the description, the replace-leader
					// button and the rename button, which all read from GroupM.
					UpdateDesc();
					ShowReplacer();
					ShowReNameBtn();
				});
			ME.user.dbase.RegisterTriggerField(gameObject.GetInstanceID().ToString(), new string[]{"my_group_info"}, new Task(delegate(object para, object[] list)
			{
				UpdateDesc();
			}));
			// The donate trigger has its own key suffix, so OnDestroy removes it separately from
			// the fields registered under the bare instance ID.
			ME.user.dbase.RegisterTriggerField(gameObject.GetInstanceID().ToString() + "donate", new string[]{"donate"}, new Task(delegate(object para, object[] list)
			{
				InitHint();
			}));

			
			MsgM.RegisterDoneHook("MSG_NOTIFY_ACTIVITY_TIME", gameObject.GetInstanceID().ToString(),
				delegate(string cmd, LPCValue para)
				{
					// The hook can fire after this component is destroyed; Unity's overloaded ==
					// then reports it as null, and the update is skipped.
					if (this == null)
					{
						return;
					}

					HumanInvadeHint();
				});
		});
	}

	/// <summary>
	/// CreateGroup uses the same leader test to choose between the dismiss and leave dialogs, so
	/// the label and the action stay matched.
	/// </summary>
	void InitCreateBtn()
	{
		if (GroupM.IsGroupLeader())
			U3DUtil.FindChild(createBtn.gameObject, "Label").GetComponent<UILabel>().text = L.GroupActivityPanel_1;
		else
			U3DUtil.FindChild(createBtn.gameObject, "Label").GetComponent<UILabel>().text = L.GroupActivityPanel_2;
	}

	void OnDestroy()
	{
		// Hooks are removed by the exact names used in Awake; trigger fields are removed only
		// while ME.isInGame.
		Scheduler.Call(() =>
		{
			MsgM.RemoveDoneHook("msg_notify_group_info", gameObject.GetInstanceID().ToString() + "GroupActivityPanel.cs");
			MsgM.RemoveDoneHook("MSG_NOTIFY_ACTIVITY_TIME", gameObject.GetInstanceID().ToString());
			if (ME.isInGame)
			{
				ME.user.dbase.RemoveTriggerField(gameObject.GetInstanceID().ToString());
				ME.user.dbase.RemoveTriggerField(gameObject.GetInstanceID().ToString() + "donate");
			}
		});
	}

	// 加载菜单面板
	void OpanPanel(GameObject sender)
	{
		// Each menu button carries a FunctionPath naming the prefab to load; a missing component
		// or empty path makes the click do nothing.
		FunctionPath path = sender.GetComponent<FunctionPath>();
		if(path == null || string.IsNullOrEmpty(path.path))
		{
			return;
		}
		string prefabPath = path.path;
		// Outside the event window the HumanInvade entry does not load its prefab and runs Show
		// instead.
		if (prefabPath == "HumanInvade" && HumanInvade.isInTime == false)
		{
			Show();
			return;
		}
		// The download is asynchronous, so the callback looks the parent up by name only when it
		// runs and drops the prefab if no such object exists then.
		ResourceCtr.DownLoad("prefabs/AlliesGamble/", prefabPath,
			delegate(UnityEngine.Object prefab)
			{
				GameObject GroupInstance = GameObject.Find("新界面");
				if (GroupInstance == null)
				{
					return;
				}

				GameObjectLoader.InstantiateLayer(prefab as GameObject, GroupInstance.transform);
			}, ResourceCtr.PRIORITY.HIGHT);
	}

	void Show()
	{
		TimeSpan Interval = GameUtil.GetTimeSpan(ActivityM.humanInvadeStartTime);
		int currentHour;
		currentHour = DateTime.Now.Hour;
		// Hours 5 to 12 show a countdown that UpdateMessage refreshes every 0.1 s. The second
		// branch therefore only handles hours 13 and 14, which show nothing; every other hour
		// offers to finish the activity if it has not been joined today.
		if (currentHour >= 5 && currentHour <= 12)
		{
			MessageM.ShowMessage(string.Format(L.HumanInvade_0, Interval));
			InvokeRepeating("UpdateMessage", 0, 0.1f);
			return;
		}
		else if (currentHour >= 12 && currentHour < 15)
		{
			return;
		}
		else
		{
			if (ActivityM.IsTodayJoin() == false)
			{
				// The cost is captured for the confirm callback, which compares it with the gem
				// attribute when the dialog is confirmed, not when it opens; too few gems opens
				// the recharge dialog.
				int costvalue = COST.HUMAN_INVADE;
				int needGemNum = costvalue;
				MenuFactory.ShowBoolDialogAltSound(string.Empty, string.Format(L.HumanInvade_25, costvalue), Convert.ToString(ActivityM.humanInvadeStartTime), delegate(GameObject dialog)
				{
					if (needGemNum <= ME.user.QueryAttrib("gem"))
					{
						CmdFinishHumanInvade.Go();
						SoundPlay.Play("ef_btn_029");
					}
					else
					{
						MenuFactory.ShowRechargeDialog();
					}

				}, string.Empty);
			}
			else
			{
				MessageM.ShowMessage(string.Format(L.HumanInvade_0, Interval));
				InvokeRepeating("UpdateMessage", 0, 0.1f);
				return;
			}
		}
	}

	/// <summary>
	/// Polled by InvokeRepeating from Show. Once the start time has passed, the interval is
	/// negative, so the message dialog is destroyed and the repetition cancelled; otherwise the
	/// countdown text is rewritten.
	/// </summary>
	void UpdateMessage()
	{
		TimeSpan Interval = GameUtil.GetTimeSpan(ActivityM.humanInvadeStartTime);
		if (Interval.TotalSeconds < 0)
		{
			Destroy(MessageM.dialog);
			CancelInvoke("UpdateMessage");
			return;
		}
		MessageM.UpdataText(string.Format(L.HumanInvade_0, Interval));
	}
	// 更新描述
	 void UpdateDesc()
	{
		// UpdateDesc also runs from the group info hook, so a panel that is inactive skips writing
		// into the shared info panel.
		if (gameObject.activeInHierarchy == false)
		{
			return;
		}

		ScrollInfoPanel panel = GroupUI.singleton.infoPanel;
		panel.UpdateText(GroupM.GetGroupDesc());
	}
	// 显示公告
	void ShowAnnounce()
	{
		// The announcement dialog sends the text with CmdUpdateGangData and then re-requests group
		// info with CmdGroupInfo.
		GroupUI.singleton.infoPanel.AddButton(GroupUI.singleton.announceBtn, delegate(int index)
		{
			InputDialog.ShowInputDialog("[b6ff83]" + L.GroupActivityPanel_3,//公告编辑
				delegate(string content)
				{
					CmdUpdateGangData.Go(content);
					CmdGroupInfo.Go();
					
				});
			
		});
	}
	// 显示替代者
	void ShowReplacer()
	{
		ScrollInfoPanel panel = GroupUI.singleton.infoPanel;
		// Only the player named as replacer gets the replace-leader button and the alert; the
		// isExsitButton(3) check keeps repeated notifications from adding it twice.
		if (!string.IsNullOrEmpty(GroupM.GetGroupReplacer()) && GroupM.GetGroupReplacer() == ME.GetRid() && panel.isExsitButton(3) == false)
		{
			panel.AddButton(GroupUI.singleton.succeedBtn, delegate(int index)
			{
				// 替代帮主
				
				CmdReplaceGroupLeader.Go();
				CmdGroupInfo.Go();
				
			});
			
			App.alart.Show("贵盟盟主离线已超过7天，\n您现在可以接任他的职位。");
		}
		else if (string.IsNullOrEmpty(GroupM.GetGroupReplacer()) || GroupM.GetGroupReplacer() != ME.GetRid())
		{
			// When the replacer is someone else or unset, an existing index-3 button is cleared,
			// and a leader gets the announcement button back.
			if (panel.isExsitButton(3))
			{
				panel.ClearButton(3);
				if(GroupM.IsGroupLeader())
					ShowAnnounce();
			}
		}
	}

	void Start()
	{
		Scheduler.Call(() =>
		{
			// These give the initial state; later changes arrive through the gang_relations and
			// donate triggers registered in Awake.
			InitCreateBtn();
			InitHint();
		});
	}

	void InitHint()
	{
		// A null hint component makes the method return; a donate value of 0, which is also the
		// default when the field is unset, calls ShowHint(1), and any other value calls
		// ShowHint(0).
		ActivityMenuHint hint = U3DUtil.FindChildDeep(gameObject, "教会捐赠").GetComponent<ActivityMenuHint>();
		if (hint == null)
			return;
		
		if (ME.user.dbase.Query("donate", 0) == 0)
		{
			hint.ShowHint(1);
		}
		else
		{
			hint.ShowHint(0);
		}
    }

	void SetTips()
	{
	    if (Tips != null)
	    {
	        for (int i = 0; i < Tips.Count; i++)
	        {
	            // A null Tips entry is skipped, but its index still consumes the matching TipsLab
	            // text.
	            if (Tips[i] != null)
	            {
	                Tips[i].text = TipsLab[i];
	            }
	        }
	    }
	}

	void ShowReNameBtn()
	{
		ScrollInfoPanel panel = GroupUI.singleton.infoPanel;

		// 清空之前的按钮
		if (reNameBtn != null)
		{
			// The old button is removed first, so repeated group info notifications do not stack
			// copies.
			int btnIndex = panel.GetButtonIndex(reNameBtn);
			panel.DestroyButton(btnIndex);
			reNameBtn = null;
		}
			
		
		// Only a leader whose group info mapping has rename_ticket of at least 1 gets the button;
		// a missing key or a value of 0 leaves none.
		if (GroupM.IsGroupLeader())
		{
			LPCValue info = GroupM.GetGroupInfoData();
			if (info == null)
			{
				return;
			}

			if (!info.AsMapping.ContainsKey("rename_ticket"))
			{
				return;
			}
			
			int ticket = info.AsMapping["rename_ticket"].AsInt;
			if (ticket < 1)
				return;
			
			reNameBtn = panel.AddButton(GroupUI.singleton.reNameBtn, delegate(int index)
			{
				InputDialog.ShowBoolInputDialog("[ffc75a]" + L.GroupActivityPanel_13,12,delegate(string content)
				{
					// The input is trimmed first; an empty result or one longer than 12 characters
					// shows an error and sends nothing.
					string sname = content.Trim();
					if (string.IsNullOrEmpty(sname))
					{
						MessageM.ShowMessage(L.AllGroupPanel_12);
						return;
					}
					if (sname.Length > 12)
					{
						MessageM.ShowMessage(L.AllGroupPanel_13);
						return;
					}
					CmdRelationReName.Go(sname);
				});
			});
		}
	}

	void OnEnable()
	{
		// Buttons are rebuilt from scratch on each enable, in this order: return, then announce
		// for a leader or the replacer check for others, then jigsaw, then rename.
		Scheduler.Call(() =>
		{
			ScrollInfoPanel panel = GroupUI.singleton.infoPanel;
			panel.ClearButton();
			panel.AddButton(GroupUI.singleton.returnBtn, delegate(int index)
			{
				FullScreenUICtr.Close();
			});

			panel.UpdateText(GroupM.GetGroupDesc());

			// 添加公告
			if (GroupM.IsGroupLeader())
			{
				ShowAnnounce();
			}
			else
			{
				ShowReplacer();
			}

			panel.AddButton(GroupUI.singleton.jigsawBtn, delegate(int index)
			{
				// 申请拼图勋章
				JigsawActivityDialog.Show(JigsawActivityType.GangMedal);
			});
			
			ShowReNameBtn();
		});
	}

	/// <summary>
	/// The command goes out only from the confirm callback; the colour tags and the empty string
	/// fill the format slots of the dialog text.
	/// </summary>
	void CreateGroup(GameObject sender)
	{
		if (GroupM.IsGroupLeader())
		{
			MenuFactory.ShowBoolDialog(string.Empty,
				string.Format(L.GroupActivityPanel_4, "[d9d9d9]", "[ffc75a]", string.Empty),
				delegate(GameObject dialog)
				{
					CmdDismissGang.Go();
				});
		}
		else
		{
			MenuFactory.ShowBoolDialog("[b6ff83]" + L.GroupActivityPanel_5,
				string.Format(L.GroupActivityPanel_6, "[d9d9d9]", "[ffc75a]", string.Empty),
				delegate(GameObject dialog)
				{
					CmdLeftGroup.Go();
				});
		}
	}

	/// <summary>
	/// Runs on Awake and on each activity-time notification, and needs menus to hold at least four
	/// entries. In the event window the Hint child is hidden, and menus[3] gets an effect while
	/// remind times remain; outside it the Hint is shown. DetachEffect runs only when an
	/// EffectHintTool already exists.
	/// </summary>
	private void HumanInvadeHint()
	{
		GameObject hint = U3DUtil.FindChild(gameObject, "Buttons/人族入侵/Hint");
		GameObject go = menus[3].gameObject;
		if (HumanInvade.isInTime)
		{
			if (hint != null)
			{
				hint.gameObject.SetActive(false);
			}
			
			//有待提醒的剩余时间，显示他
			if (ActivityM.GetHumanInvadeRemindTimes() != 0)
			{
				EffectHintTool.Get(go).AttachEffect("EffectPrefabs/ef_ui_008_2", go.transform.parent, go.transform.localPosition, new Vector3(1.10f, 0.85f, 1f));
			}
			else
			{
				if (go.GetComponent<EffectHintTool>() != null)
					EffectHintTool.Get(go).DetachEffect();
			}
		}
		else
		{
			if (hint != null)
			{
				hint.gameObject.SetActive(true);
			}

			if (go.GetComponent<EffectHintTool>() != null)
				EffectHintTool.Get(go).DetachEffect();
		}
	}
}
