/*
 * One team slot in the final bracket. SetTeamName stores the stage and team rid, colours the
 * user's own team and refreshes the watch, champion and bet markers; SetLose greys the slot when
 * the team is out. Clicking a slot makes it the shared static selection and deselects the previous
 * one. The click also shows the team's members in CrossWar's info area, which enables or disables
 * the bracket screen's buttons.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using Logic;
using Logic.LPC;

public class FinalMatchServer : MonoBehaviour
{
    private UILabel nameLabel;
    private GameObject gameble;
    private GameObject selectedOb;
    private GameObject viewOb;
    private GameObject champion;
    
    public string teamRid;
    /// <summary>
    /// Shared by all slots; CrossWarFinalMatch reads it for the view and bet buttons and clears it
    /// when the screen is hidden.
    /// </summary>
    public static FinalMatchServer selectedItem;
    private string levelStage = string.Empty;
    
    /// <summary>
    /// The markers start hidden until SetTeamName fills the slot.
    /// </summary>
    private void Awake()
    {
        nameLabel = U3DUtil.FindChild(gameObject, "NameLabel").GetComponent<UILabel>();
        
        gameble = U3DUtil.FindChildDeep(gameObject, "Gameble");
        gameble.SetActive(false);
        
        viewOb = U3DUtil.FindChildDeep(gameObject, "View");
        viewOb.SetActive(false);

        champion = U3DUtil.FindChildDeep(gameObject, "Champion");
        champion.SetActive(false);
        
        selectedOb = U3DUtil.FindChild(gameObject, "Selected");
        selectedOb.SetActive(false);
    }
    
    private void OnClick()
    {
        if (FinalMatchServer.selectedItem != null)
        {
            FinalMatchServer.selectedItem.SetSelected(false);
        }
        // isChat is cleared so that the team details shown below are not replaced by chat.
        CrossWar.singleton.isChat = false;
        FinalMatchServer.selectedItem = this;
        SetSelected(true);
        ShowTeamInfo();
    }
    
    public void SetSelected(bool select)
    {
        selectedOb.SetActive(select);
    }
    
    public void SetTeamName(string stage, string rid)
    {
        levelStage = stage;
        teamRid = rid;
        // An empty rid marks an unused slot. A rid equal to the user's own team_rid is drawn in
        // the highlight colour; when there is no team data, no rid matches.
        if (rid == string.Empty)
        {
            nameLabel.text = L.CrossWarFinalMatch_8;
        }
        else if (rid == (CrossWarM.GetMyTeamData() != null ? CrossWarM.GetMyTeamData()["team_rid"].AsString : string.Empty))
        {
            nameLabel.text = "[ffc75a]" + CrossWarM.GetTeamName(rid);
        }
        else
        {
            nameLabel.text = CrossWarM.GetTeamName(rid);
        }
        SetLookOn();
        SetChanpion();
        SetGameble();
        // Keeps x and y and sets the label's local z to -50.
        nameLabel.transform.localPosition = new Vector3(nameLabel.transform.localPosition.x, nameLabel.transform.localPosition.y, -50f);
    }
    
    public void SetLookOn()
    {
        if (teamRid == CrossWarM.GetCrossLookOn())
		{
			viewOb.SetActive(true);
		}
		else
		{
		    viewOb.SetActive(false);
		}
    }
    
    public void SetLose(int index)
    {
        if (CrossWarM.IsTeamLose(levelStage, index))
        {
            GrayCtr.StartGray(this.gameObject);
        }
        else
        {
            GrayCtr.StopGray(this.gameObject);
        }
    }
    
    public void SetGameble()
    {
        // Unused slots with an empty rid never show the bet marker.
        if (teamRid != string.Empty && teamRid == CrossWarM.GetCrossBtnOn())
        {
            gameble.SetActive(true);
        }
        else
        {
            gameble.SetActive(false);
        }
    }

    public void SetChanpion()
    {
        // Unused slots with an empty rid never show the champion marker.
        if (teamRid != string.Empty && teamRid == CrossWarM.GetLastChampion())
        {
            champion.SetActive(true);
        }
        else
        {
            champion.SetActive(false);
        }
    }

    public void ShowTeamInfo()
    {
        if (CrossWar.singleton == null)
        {
            return;
        }
        // An empty slot shows placeholder text and disables both bracket buttons; when member data
        // is null, the panel and buttons stay unchanged.
        if (teamRid == String.Empty)
        {
            CrossWar.singleton.ShowInfo("[ffc75a]" + L.CrossWarFinalMatch_9);
            CrossWarFinalMatch.singleton.DisableButtons();
            return;
        }
        
        LPCValue data = CrossWarM.GetTeamMembers(teamRid);
        if (data == null)
        {
            return;
        }
        List<string> strList = new List<string>();
        strList.Add("[ffc75a]" + L.CrossWarFinalMatch_10);
        strList.Add(string.Empty);
        // Adds one formatted line per member: name, level, style description and arena score.
        for (int i = 0; i < data.AsArray.Count; i++)
        {
            LPCMapping mapping = data.AsArray[i].AsMapping;
            strList.Add(string.Format(L.CrossWarFinalMatch_11, 
                mapping["name"].AsString, 
                mapping["level"].AsInt, 
                PlayerStyle.DescCN(mapping["style"].AsInt), 
                mapping["arena_score"].AsInt));
        }
        
        CrossWar.singleton.ShowInfo(strList);
        CrossWarFinalMatch.singleton.EnableButtons();
    }
}
