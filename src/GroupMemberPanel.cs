/*
 * Pages a list of group members or pending join requests, four at a time, through fixed item slots
 * with previous and next buttons and a page label. The static isReview flag picks the list: false
 * for members, true for requests, and each message hook redraws only when its list matches the
 * mode. ShowMemberPanel and ShowManagerPanel each clear and rebuild the shared info panel's
 * buttons, and officials also get manage, remove, accept and refuse actions. Those actions act on
 * the row in the static GroupMemberItem.selectedItem.
 */
using System.Collections.Generic;
using UnityEngine;
using Logic;
using Logic.LPC;
using static Logic.Operation;

public class GroupMemberPanel : MonoBehaviour
{
	public CButton createBtn;
	public  List<GameObject> groupItems;
	public GameObject prePage;
	public GameObject nextPage;
	public UILabel pageLabel;
	public UILabel title;

	/// <summary>
	/// Static, so it is shared by every instance; OnEnable and ShowMemberPanel set it false, and
	/// ShowManagerPanel sets it true.
	/// </summary>
	public static bool isReview = false;

	private const int PAGE_SIZE = 4;
	
	private int pageIndex;
	/// <summary>
	/// The list being paged, members or requests depending on isReview; null means nothing has
	/// arrived yet.
	/// </summary>
	private List<LPCValue> groupMemberData;

	void Awake()
	{
		Scheduler.Call(() =>
		{
			createBtn.ClickHandler += CreateGroup;
			InitItems();
			groupMemberData = GroupM.GetGroupMember();
			ME.user.dbase.RegisterTriggerField(gameObject.GetInstanceID().ToString(), new string[]
			{
				"gang_relations"
			}, new Task(delegate(object para, object[] list)
			{
				InitCreateBtn();
			}));
			MsgM.RegisterDoneHook("msg_notify_group_member_list", gameObject.GetInstanceID().ToString(),
			delegate(string notifyCmd, LPCValue para)
			{
				if (isReview == false)
				{
					groupMemberData = GroupM.GetGroupMember();
					UpdateMember(pageIndex);
				}
			});
			MsgM.RegisterDoneHook("msg_notify_group_request", gameObject.GetInstanceID().ToString(),
			delegate(string notifyCmd, LPCValue para)
			{
				if (isReview == true)
				{
					groupMemberData = GroupM.GetGroupRequestList();
					UpdateMember(pageIndex);
				}
			});
			MsgM.RegisterDoneHook("msg_request_updated", gameObject.GetInstanceID().ToString(),
				delegate(string notifyCmd, LPCValue para)
				{
					// New requests put an effect on info panel button 1 for an official viewing
					// members, but not when that button already has an EffectHintTool, so repeated
					// notices do not stack effects.
					if (GroupM.IsGroupOfficial() && this != null && gameObject.activeInHierarchy && isReview == false)
					{
						GameObject btn = GroupUI.singleton.infoPanel.GetButton(1);
						if (btn != null && btn.GetComponent<EffectHintTool>() == null)
						EffectHintTool.Get(btn).AttachEffect("EffectPrefabs/ef_ui_008_1", btn.transform, new Vector3(-162.5f, 49.5f, 0f));
					}
				});

			prePage.GetComponent<CButton>().ClickHandler += PageDown;
			nextPage.GetComponent<CButton>().ClickHandler += PageUp;
		});
	}

	void OnDestroy()
	{
		Scheduler.Call(() =>
		{
			MsgM.RemoveDoneHook("msg_notify_group_member_list", gameObject.GetInstanceID().ToString());
			MsgM.RemoveDoneHook("msg_notify_group_request", gameObject.GetInstanceID().ToString());
			MsgM.RemoveDoneHook("msg_request_updated", gameObject.GetInstanceID().ToString());
			if (ME.isInGame)
			{
				ME.user.dbase.RemoveTriggerField(gameObject.GetInstanceID().ToString());
			}
		});
	}

	void Start()
	{
		Scheduler.Call(() =>
		{
			InitCreateBtn();
		});
	}

	void OnEnable()
	{
		Scheduler.Call(() =>
		{
			isReview = false;
			// The member list arrives later through the member-list hook, while ShowMemberPanel
			// draws whatever GroupM holds right now.
			CmdGetGroupMemberList.Go(null, 0, GroupM.GetMyGroupMaxMember());
			ShowMemberPanel();
		});
		
	}

	void ShowManagerPanel()
	{
		// Marking requests as checked stops ShowMemberPanel from attaching the new-request effect
		// to the manage button.
		GroupM.IsRequestCheck = true;
		isReview = true;
		ScrollInfoPanel panel = GroupUI.singleton.infoPanel;
		panel.ClearButton();
		panel.AddButton(GroupUI.singleton.returnBtn, delegate(int index)
		{
			CmdGetGroupMemberList.Go(null, 0, GroupM.GetMyGroupMaxMember());
			ShowMemberPanel();
		});

		if (GroupM.IsGroupOfficial())
		{
			panel.AddButton(GroupUI.singleton.agreeBtn, delegate(int index)
			{
				// Both actions need a selected row whose data mapping has domain_address; that
				// value is the rid sent. The request is also removed locally and the current page
				// is redrawn at once.
				if (GroupMemberItem.selectedItem == null || GroupMemberItem.selectedItem.data == null ||
				    GroupMemberItem.selectedItem.data.IsMapping == false ||
				    !GroupMemberItem.selectedItem.data.AsMapping.ContainsKey("domain_address"))
				{
					return;
				}
				string rid = GroupMemberItem.selectedItem.data.AsMapping["domain_address"].AsString;
				CmdAcceptGroupJoinRequest.Go(rid);
				// 同意
				GroupM.DeleteRequestList(rid);
				groupMemberData = GroupM.GetGroupRequestList();
				UpdateMember(pageIndex);
			});
			panel.AddButton(GroupUI.singleton.refuseBtn, delegate(int index)
			{
				if (GroupMemberItem.selectedItem == null || GroupMemberItem.selectedItem.data == null ||
				    GroupMemberItem.selectedItem.data.IsMapping == false ||
				    !GroupMemberItem.selectedItem.data.AsMapping.ContainsKey("domain_address"))
				{
					return;
				}
				string rid = GroupMemberItem.selectedItem.data.AsMapping["domain_address"].AsString;
				CmdRefuseGroupJoinRequest.Go(rid);
				// 拒绝
				GroupM.DeleteRequestList(rid);
				groupMemberData = GroupM.GetGroupRequestList();
				UpdateMember(pageIndex);
			});
		}

		// The manage button sets the list to null before calling here, so normally a fetch starts
		// with the page reset to 0; the request hook then draws it, because isReview is now true.
		groupMemberData = GroupM.GetGroupRequestList();
		if (groupMemberData == null)
		{
			pageIndex = 0;
			CmdGetGroupRequest.Go("from");
		}
		else
		{
			UpdateMember(0);
		}
	}

	void ShowMemberPanel()
	{
		isReview = false;
		ScrollInfoPanel panel = GroupUI.singleton.infoPanel;
		panel.ClearButton();
		panel.AddButton(GroupUI.singleton.returnBtn, delegate(int index)
		{
			FullScreenUICtr.Close();
		});

		if (GroupM.IsGroupOfficial())
		{
			GameObject btn = panel.AddButton(GroupUI.singleton.manageBtn, delegate(int index)
			{
				// 设置之前的帮派的请求列表为空
				GroupM.SetGroupRequestList(null);
				ShowManagerPanel();
			});


			// notify that there are new request
			if (GroupM.GetGroupRequestList() != null && GroupM.GetGroupRequestList().Count != 0 && GroupM.IsRequestCheck == false)
			{
				// Unread requests are flagged only when the cached list is non-empty and the
				// requests have not yet been marked checked.
				EffectHintTool.Get(btn).AttachEffect("EffectPrefabs/ef_ui_008_1", btn.transform, new Vector3(-162.5f, 49.5f, 0f));
			}



			panel.AddButton(GroupUI.singleton.removeBtn, delegate(int index)
			{
				RemoveMember();
			});
		}

		// Drawn only if GroupM already has a list; otherwise the member-list hook draws it when it
		// arrives.
		groupMemberData = GroupM.GetGroupMember();

		if (groupMemberData != null)
		{
			UpdateMember(0);
		}
	}

	/// <summary>
	/// Inactive panels skip the redraw. After the page is filled, the previous selection is
	/// selected again, or the first slot when there is none.
	/// </summary>
	void UpdateMember(int index)
	{
		if (!gameObject.activeInHierarchy)
		{
			return;
		}

		ShowGroup(index);
		if (GroupMemberItem.selectedItem == null)
		{
			groupItems[0].GetComponent<GroupMemberItem>().SetSelected(true);
		}
		else
		{
			GroupMemberItem.selectedItem.SetSelected(true);
		}
	}

	// 移除成员
	void RemoveMember()
	{
		// The rid is captured when the dialog opens, and the confirm callback removes the member
		// only if that same row is still selected, then re-requests the member list.
		if (GroupMemberItem.selectedItem == null || string.IsNullOrEmpty(GroupMemberItem.selectedItem.rid))
		{
			return;
		}
		string targetName = GroupMemberItem.selectedItem.data.AsMapping["name"].AsString;
		string rid = GroupMemberItem.selectedItem.rid;
		MenuFactory.ShowBoolDialog("[b6ff83]" + L.GroupMemberPanel_1, 
			string.Format(L.GroupMemberPanel_2, "[d9d9d9]", "[ffc75a]", targetName), 
			delegate(GameObject dialog)
			{
				if (rid == GroupMemberItem.selectedItem.rid)
				{
					CmdRemoveGroupMember.Go(rid);
					CmdGetGroupMemberList.Go(null, 0, GroupM.GetMyGroupMaxMember());
				}
			});
	}

	void InitCreateBtn()
	{
		if (GroupM.IsGroupLeader())
			U3DUtil.FindChild(createBtn.gameObject, "Label").GetComponent<UILabel>().text = L.GroupMemberPanel_3;
		else
			U3DUtil.FindChild(createBtn.gameObject, "Label").GetComponent<UILabel>().text = L.GroupMemberPanel_4;
	}

	/// <summary>
	/// ShowGroup and UpdateMember fetch GroupMemberItem with GetComponent, so this must run before
	/// them, as it does in Awake.
	/// </summary>
	void InitItems()
	{
		foreach (GameObject item in groupItems)
		{
			item.AddComponent<GroupMemberItem>();
		}
	}
	
	// 显示指定页
	public void ShowGroup(int page)
	{
		// With no data, both arrows are disabled and the slots keep their old contents.
		if (groupMemberData == null)
		{
			prePage.GetComponent<UISprite>().spriteName = "箭头（置灰）";
			nextPage.GetComponent<UISprite>().spriteName = "箭头（置灰）";
			prePage.GetComponent<BoxCollider>().enabled = false;
			nextPage.GetComponent<BoxCollider>().enabled = false;
			return;
		}
		pageIndex = page;
		// Slots past the end receive null. With 10 entries on page 2, start is 8: slots 0 and 1
		// get entries 8 and 9, slots 2 and 3 are cleared, previous is enabled, and next is
		// disabled because 10 > 12 is false.
		int start = page * PAGE_SIZE;
		for (int i = 0; i < PAGE_SIZE; i++)
		{
			int item = start + i;
			if (item < groupMemberData.Count)
			{
				groupItems[i].GetComponent<GroupMemberItem>().SetData(groupMemberData[item]);
			}
			else
			{
				groupItems[i].GetComponent<GroupMemberItem>().SetData(null);
			}
		}

		if (page > 0)
		{
			prePage.GetComponent<UISprite>().spriteName = "箭头";
			prePage.GetComponent<BoxCollider>().enabled = true;
		}
		else
		{
			prePage.GetComponent<UISprite>().spriteName = "箭头（置灰）";
			prePage.GetComponent<BoxCollider>().enabled = false;
		}

		if (groupMemberData.Count > start + PAGE_SIZE)
		{
			nextPage.GetComponent<UISprite>().spriteName = "箭头";
			nextPage.GetComponent<BoxCollider>().enabled = true;
		}
		else
		{
			nextPage.GetComponent<UISprite>().spriteName = "箭头（置灰）";
			nextPage.GetComponent<BoxCollider>().enabled = false;
		}

		// The page count is (Count-1)/4+1: 10 entries give 3, and 0 entries give 1 because -1/4
		// truncates to 0.
		pageLabel.text = string.Format(L.GroupMemberPanel_11, page + 1, (groupMemberData.Count - 1) / PAGE_SIZE + 1);
	}

	// 上一页
	void PageDown(GameObject sender)
	{
		if (pageIndex <= 0)
		{
			return;
		}
		ShowGroup(--pageIndex);
	}

	// 下一页
	void PageUp(GameObject sender)
	{
		if (groupMemberData == null)
		{
			return;
		}
		// Stops when the next page would start at or past the list end: with 8 entries on page 1,
		// (1+1)*4 is 8, which is not below 8.
		if (groupMemberData.Count <= (pageIndex + 1) * PAGE_SIZE)
		{
			return;
		}
		ShowGroup(++pageIndex);
	}

	/// <summary>
	/// A leader confirms dismissing the group and anyone else confirms leaving; InitCreateBtn uses
	/// the same test for the label.
	/// </summary>
	void CreateGroup(GameObject sender)
	{
		if (GroupM.IsGroupLeader())
		{
			MenuFactory.ShowBoolDialog(string.Empty, 
				string.Format(L.GroupMemberPanel_12, "[d9d9d9]", "[ffc75a]", string.Empty),
				delegate(GameObject dialog)
				{
					CmdDismissGang.Go();
				});
		}
		else
		{
			MenuFactory.ShowBoolDialog("[b6ff83]" + L.GroupMemberPanel_13, 
				string.Format(L.GroupMemberPanel_14, "[d9d9d9]", "[ffc75a]", string.Empty),
				delegate(GameObject dialog)
				{
					CmdLeftGroup.Go();
				});
		}
	}
}
