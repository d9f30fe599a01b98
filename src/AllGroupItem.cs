/*
 * Drives one slot in the group list. A panel fills the slot with a group's mapping through
 * SetData, and a click makes it the one selected slot through the static selectedItem. Selecting a
 * slot, or refreshing the slot already selected, pushes that group's summary lines to the GroupUI
 * info panel and sets its button 3 by whether the slot has a group name.
 */
using UnityEngine;
using Logic;
using Logic.LPC;
using System.Collections.Generic;
public class AllGroupItem : MonoBehaviour
{
    public UILabel desc;
    public UILabel online;
    public UISprite icon;
    public GameObject selectOb;

    /// <summary>
    /// Shared by every slot, so at most one slot shows its mark; AllGroupPanel reads it to find the
    /// group to join.
    /// </summary>
    public static AllGroupItem selectedItem;
    
    public Logic.LPC.LPCValue data;
    public string groupName;

    void Awake()
    {
        Scheduler.Call(delegate()
        {
            desc = U3DUtil.FindChild(this.gameObject, "Desc").GetComponent<UILabel>();
            online = U3DUtil.FindChild(this.gameObject, "OnLine").GetComponent<UILabel>();
            icon = U3DUtil.FindChild(this.gameObject, "Icon").GetComponent<UISprite>();
            selectOb = U3DUtil.FindChild(this.gameObject, "SelectOb");
            selectOb.SetActive(false);
        });
    }
    void OnClick()
    {
        // Clicking the slot that is already selected does nothing, so the info panel is not
        // rebuilt.
        if(selectedItem == this)
        {
            return;
        }
        if(selectedItem != null )
        {
            selectedItem.SetSelected(false);
        }
        SetSelected(true);
    }

    /// <summary>
    /// Passing false only hides the mark and leaves selectedItem unchanged; passing true also
    /// redraws the info panel, and UpdateGroup in AllGroupPanel relies on that.
    /// </summary>
    public void SetSelected(bool selected)
    {
        if (selectOb != null)
        {
            
            selectOb.SetActive(selected);
        }
        if (selected)
        {
            selectedItem = this;

            // Button 3 is changed only while GetGangRelations returns null, and an empty slot
            // disables it because its groupName is empty.
            if (GroupM.GetGangRelations() == null && GroupUI.singleton.infoPanel.isExsitButton(3))
                GroupUI.singleton.infoPanel.EnableButton(3, !(string.IsNullOrEmpty(groupName)));

            ShowInfo();
        }
    }
    public void SetData(LPCValue data)
	{
        this.data = data;
		// An empty slot clears groupName, so the join handlers in AllGroupPanel ignore it.
		if(data == null )
		{
			desc.text = string.Empty;
			icon.gameObject.SetActive(false);
			online.text = string.Empty;

            groupName = string.Empty;
		}
		else
		{
			groupName = data.AsMapping["corps_name"].AsString;
            desc.text = string.Format(L.AllGroupPanel_14, "[ffc75a]", groupName, "[d9d9d9]", data.AsMapping["level"].AsInt, data.AsMapping["name"].AsString);
			icon.gameObject.SetActive(true);
			
			online.text = string.Format(L.AllGroupPanel_15, (data.AsMapping["count"].AsInt));
		}
        // When a page change refills the selected slot, its info is redrawn at once; a null entry
        // makes GetGroupDesc return an empty list.
        if (selectedItem == this)
        {
            if (GroupM.GetGangRelations() == null && GroupUI.singleton.infoPanel.isExsitButton(3))
                GroupUI.singleton.infoPanel.EnableButton(3, !(string.IsNullOrEmpty(groupName)));

            ShowInfo();
        }
	}

    private void ShowInfo()
    {
        GroupUI.singleton.infoPanel.UpdateText(GetGroupDesc(data));
    }

    private List<string> GetGroupDesc(LPCValue data)
    {
        List<string> lstContentList = new List<string>();
        // Otherwise returns three lines: the names, the level, and the member count against the
        // maximum that GroupM.GetGroupMaxMember gives for that level.
        if(data == null || !data.IsMapping)
        {
            return lstContentList;
        }
        lstContentList.Add(string.Format(L.AllGroupPanel_16, "[ffc75a]","[d9d9d9]", data.AsMapping["corps_name"].AsString, data.AsMapping["name"].AsString));
        lstContentList.Add(string.Format(L.AllGroupPanel_17, "[ffc75a]", "[d9d9d9]",data.AsMapping["level"].AsInt));
        lstContentList.Add(string.Format(L.AllGroupPanel_18, "[ffc75a]", "[d9d9d9]",data.AsMapping["count"].AsInt, GroupM.GetGroupMaxMember(data.AsMapping["level"].AsInt)));

        return lstContentList;
    }

}
