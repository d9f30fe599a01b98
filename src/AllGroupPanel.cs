/*
 * Shows the group list four entries per page and drives the create or dismiss button and the
 * GroupUI info panel buttons. Awake wires the slots and registers two callbacks under this
 * object's instance id: a change to the user field "gang_relations" refreshes the create button
 * and requests the list again, and a group summary message reloads GroupM data and redraws the
 * current page. OnEnable requests the list, rebuilds the panel buttons and shows page 0. OnDestroy
 * removes both callbacks with the same key. Selection state lives in the static
 * AllGroupItem.selectedItem.
 */
using UnityEngine;
using System.Collections.Generic;
using Logic.LPC;
using Logic;
using static Logic.Operation;

public class AllGroupPanel : MonoBehaviour
{
    
    public CButton createBtn;
    //联盟列表格子
    public List<GameObject> groupItems;
    public GameObject prePage;
    public GameObject nextPage;
    public UILabel pageLabel;

    private const int PAGE_SIZE = 4;
    private int pageIndex = 0;
    public UILabel createCostLable;

    /// <summary>
    /// Filled from GroupM.GetGroupData; when null, ShowGroup disables both arrows and keeps
    /// pageIndex.
    /// </summary>
    private List<LPCValue> groupData;

    private void Awake()
    {
        Scheduler.Call(delegate()
        {
            createBtn.ClickHandler += CreateGroup;
            InitItems();
            // Slots must get their AllGroupItem before any ShowGroup call, because ShowGroup looks
            // that component up on each slot.
            groupData = GroupM.GetGroupData();

            ME.user.dbase.RegisterTriggerField(this.gameObject.GetInstanceID().ToString(), new string[] { "gang_relations" }, new Task(delegate(object para, object[] list)
            {
                // Callbacks that arrive while the panel is hidden are dropped; OnEnable requests
                // the list again anyway.
                if (!this.gameObject.activeInHierarchy)
                    return;

                InitCreateBtn();

                CmdGetGroupList.Go();                

                return;

            }));

            MsgM.RegisterDoneHook("msg_notify_group_summary", this.gameObject.GetInstanceID().ToString(), delegate(string cmd, LPCValue para)
            {
                // Summary messages are ignored while GroupM.isEnd is 0, so a partial list is never
                // drawn.
                if (GroupM.isEnd == 0) return;

                groupData = GroupM.GetGroupData();


                UpdateGroup(pageIndex);

            });

            prePage.GetComponent<CButton>().ClickHandler += PageDown;
            nextPage.GetComponent<CButton>().ClickHandler += PageUp;
            createCostLable.text = COST.CREATE_ALLIES.ToString();
        });
        
    }

    private void OnDestroy()
    {
        Scheduler.Call(delegate()
        {
            MsgM.RemoveDoneHook("msg_notify_group_summary", this.gameObject.GetInstanceID().ToString());
            // The trigger is removed only while in game; the done hook is always removed.
            if (Logic.ME.isInGame)
            {
                ME.user.dbase.RemoveTriggerField(this.gameObject.GetInstanceID().ToString());
            }
        });
    }

    void Start()
    {
        Scheduler.Call(delegate()
        {
            InitCreateBtn();
        });
    }

    void OnEnable()
    {
        Scheduler.Call(delegate()
        {
            CmdGetGroupList.Go();

            ScrollInfoPanel panel = GroupUI.singleton.infoPanel;
            panel.ClearButton();
            // ClearButton comes first, so every enable starts from a clean button set: return
            // closes the full-screen UI, and join is added only when the user is in no group.
            panel.AddButton(GroupUI.singleton.returnBtn, delegate(int index)
             {
                 FullScreenUICtr.Close();
             });


            if (!GroupM.IsInGroup())
            {
                panel.AddButton(GroupUI.singleton.joinBtn, delegate(int index)
                {
                    if (AllGroupItem.selectedItem != null && AllGroupItem.selectedItem.groupName != string.Empty)
                        Logic.Operation.CmdRequestJoinGroup.Go(AllGroupItem.selectedItem.groupName);
                });
            }
            // Draws whatever data is cached; the list requested above redraws the page when its
            // summary arrives.
            UpdateGroup(0);
        });
    }

    void InitCreateBtn()
    {
        ScrollInfoPanel panel = GroupUI.singleton.infoPanel;
        // A leader keeps the button with the text changed and the cost hidden, while other members
        // lose the button. In both cases info panel button 1 is hidden.
        if(GroupM.IsInGroup())
        {
            if(GroupM.IsGroupLeader())
            {
                U3DUtil.FindChild(createBtn.gameObject, "Label").GetComponent<UILabel>().text = L.AllGroupPanel_1;
                U3DUtil.FindChild(createBtn.gameObject, "Cost").gameObject.SetActive(false);
            }
            else
            {  
                createBtn.gameObject.SetActive(false);
            }

            if (panel.isExsitButton(1))
            {
                panel.ShowButton(1, false);
            }
        }
        else
        {
            createBtn.gameObject.SetActive(true);
            U3DUtil.FindChild(createBtn.gameObject, "Label").GetComponent<UILabel>().text = L.AllGroupPanel_2;
            U3DUtil.FindChild(createBtn.gameObject, "Cost").gameObject.SetActive(true);

            if (panel.isExsitButton(1))
            {
                panel.ShowButton(1, true);
            }
            else
            {
                // When button 1 does not exist yet, a join button is added; it does nothing unless
                // the selected slot has a group name.
                panel.AddButton(GroupUI.singleton.joinBtn, delegate(int index)
                {
                    if (AllGroupItem.selectedItem != null && AllGroupItem.selectedItem.groupName != string.Empty)
                        Logic.Operation.CmdRequestJoinGroup.Go(AllGroupItem.selectedItem.groupName);
                });
            }
        }
    }
	void InitItems()
	{
		foreach (var item in groupItems)
		{
			item.AddComponent<AllGroupItem>();
		}
	}
    void UpdateGroup(int index)
    {
        if (!this.gameObject.activeInHierarchy)
            return;
        ShowGroup(index);
    
		// Without a selection, the first slot is selected. Otherwise the selected slot is
		// reselected so that its info shows the data for the new page.
		if(AllGroupItem.selectedItem == null )
		{
			groupItems[0].GetComponent<AllGroupItem>().SetSelected(true);
		}
		else
		{
			AllGroupItem.selectedItem.SetSelected(true);
		}

    }

    public void ShowGroup(int page)
    {
        if (!this.gameObject.activeInHierarchy)
            return;

        if (groupData == null)
        {
            prePage.GetComponent<UISprite>().spriteName = "箭头（置灰）";
            nextPage.GetComponent<UISprite>().spriteName = "箭头（置灰）";
            prePage.GetComponent<BoxCollider>().enabled = false;
            nextPage.GetComponent<BoxCollider>().enabled = false;
            return;
        }
        pageIndex = page;
        // Slot i shows entry page*4+i, or is cleared past the end. For example, with 6 groups page
        // 1 fills slots 0 and 1 with entries 4 and 5 and clears slots 2 and 3.
        int startChallengeIndex = page * PAGE_SIZE;
        for (int i = 0; i < PAGE_SIZE; i++)
        {
            int index = startChallengeIndex + i;
            if (index < groupData.Count)			//能取到数据
            {
                groupItems[i].GetComponent<AllGroupItem>().SetData(groupData[index]);
            }
            else
            {
                groupItems[i].GetComponent<AllGroupItem>().SetData(null);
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
		
        // Next is enabled only if entries exist past this page: with 9 groups on page 1, 9 > 8
        // enables it.
        if (groupData.Count > startChallengeIndex + PAGE_SIZE)
        {
            nextPage.GetComponent<UISprite>().spriteName = "箭头";
			nextPage.GetComponent<BoxCollider>().enabled = true;
        }
        else
        {
            nextPage.GetComponent<UISprite>().spriteName = "箭头（置灰）";
			nextPage.GetComponent<BoxCollider>().enabled = false;
        }
        // The total rounds up by integer division: 9 groups give (8/4)+1 = 3 pages. An empty list
        // gives (-1/4)+1 = 1, because C# truncates toward zero.
        pageLabel.text = string.Format(L.AllGroupPanel_9,(page + 1), ((groupData.Count - 1) / PAGE_SIZE) + 1);
        
    }
    private void PageDown(GameObject sender)
    {
        if (pageIndex <= 0)
            return;
        pageIndex--;
        ShowGroup(pageIndex);
    }

    private void PageUp(GameObject sender)
    {
        // Same bound as the next arrow in ShowGroup, so PageUp stops on the last page.
        if (groupData.Count <= (pageIndex + 1) * PAGE_SIZE)
            return;
        pageIndex++;
        ShowGroup(pageIndex);
    }
    private void CreateGroup(GameObject sender)
    {
        // With gang relations present the button asks for confirmation, then sends CmdDismissGang.
        if (GroupM.GetGangRelations() != null)
        {
            MenuFactory.ShowBoolDialog(string.Empty, string.Format(L.AllGroupPanel_10, "[d9d9d9]", "[ffc75a]", ""
                ),delegate(GameObject dialog){
                    Logic.Operation.CmdDismissGang.Go();
                });
        }
        else
        {
            InputDialog.ShowInputDialog(L.AllGroupPanel_11, delegate(string content)
            {
                if (string.IsNullOrEmpty(content))
                {
                    MessageM.ShowMessage(L.AllGroupPanel_12);
                }
                else
                {
                    // Gems are checked before length, so a user without enough gems sees the
                    // recharge dialog even for a name that is too long.
                    if(Logic.ME.user.QueryAttrib("gem") < COST.CREATE_ALLIES)
                    {
                        MenuFactory.ShowRechargeDialog();
                        return;
                    }

                    // Names longer than 12 characters are rejected; a valid name sends create and
                    // then requests group info.
                    if (content.Length > 12) 
                    {
                        MessageM.ShowMessage(L.AllGroupPanel_13);
                    }
                    else
                    {
                        Logic.Operation.CmdCreateGang.Go(content); 
                        Logic.Operation.CmdGroupInfo.Go(); 
                    }
                }
            });
        }
    }
}
