/*
 * Draws one team row of the group panel. Awake finds its child widgets by name, SetData binds a
 * team or hides the row, and UpdateData derives the status mark, champion badge and gray-out from
 * the team's loss count. The static selectedItem holds the single selected row across all
 * instances. Selecting a row shows the team and its members in the CrossWar info panel and
 * rebuilds the group panel's look-on button.
 */
using System.Collections.Generic;
using UnityEngine;
using Logic;
using Logic.LPC;

public class CrossWarGroupItem : MonoBehaviour
{
    UILabel nameLable;
    UILabel markLabel;
    GameObject selectedOb;
    GameObject viewLabel;
    GameObject champion;

    string levelStage = string.Empty;
    string crossGroup = string.Empty;
    public static CrossWarGroupItem selectedItem;
    public string teamRid;
    LPCMapping teamData;
    void Awake()
    {
        nameLable = U3DUtil.FindChild(gameObject, "NameLabel").GetComponent<UILabel>();
        markLabel = U3DUtil.FindChild(gameObject, "MarkLabel").GetComponent<UILabel>();
        viewLabel = U3DUtil.FindChildDeep(gameObject, "ViewLabel");
        selectedOb = U3DUtil.FindChild(gameObject, "Selected");
        champion = U3DUtil.FindChildDeep(gameObject, "Champion");
        // Badge and look-on marker start hidden; UpdateData and SetView decide them per team.
        champion.SetActive(false);
        viewLabel.SetActive(false);
    }

    public void SetData(string levelstage, string group, string name, LPCValue v)
    {
        // Empty slots hide the row and leave its previous fields in place.
        if (v == null || string.IsNullOrEmpty(name))
        {
            gameObject.SetActive(false);
            return;
        }
        levelStage = levelstage;
        crossGroup = group;
        gameObject.SetActive(true);
        teamData = v.AsMapping;
        teamRid = name;

        // name
        if (name == (Logic.CrossWarM.GetMyTeamData() != null ? Logic.CrossWarM.GetMyTeamData()["team_rid"].AsString : string.Empty))
        {
            nameLable.text = "[ffc75a]" + teamData["team_name"].AsString;
        }
        else
        {
            nameLable.text = teamData["team_name"].AsString;
        }
        UpdateData();
    }

    public void UpdateData()
    {
        int loseCount = Logic.CrossWarM.GetTeamLose(levelStage, crossGroup, teamRid);
        if (markLabel != null)
        {
            // Group champion outranks the loss count; otherwise 2 or more losses, exactly 1, or
            // none select the mark text.
            if (Logic.CrossWarM.IsGroupChampion(levelStage, crossGroup, teamRid))
            {
                markLabel.text = string.Format("[ffc75a]" + L.CrossWarGroup_3);
            }
            else if (loseCount >= 2)
            {
                markLabel.text = "[8e8e8e]" + L.CrossWarGroup_4;
            }
            else if (loseCount == 1)
            {
                markLabel.text = string.Format("[ffc75a]" + L.CrossWarGroup_5);
            }
            else
            {
                markLabel.text = string.Format("[ffc75a]" + L.CrossWarGroup_6);
            }
        }

        if (champion != null)
        {
            // The badge follows the last champion overall, independent of the group-champion mark
            // above.
            if (teamRid == Logic.CrossWarM.GetLastChampion())
            {
                champion.SetActive(true);
            }
            else
            {
                champion.SetActive(false);
            }
        }
        
        // Same rule as the gray mark: a team with 2 or more losses is grayed unless it is group
        // champion.
        if (Logic.CrossWarM.GetTeamLose(levelStage, crossGroup, teamRid) >= 2 &&
            !Logic.CrossWarM.IsGroupChampion(levelStage, crossGroup, teamRid))
        {
            GrayCtr.StartGray(gameObject);
        }
        else
        {
            GrayCtr.StopGray(gameObject);
        }

        SetView();
    }

    private void OnClick()
    {
        CrossWar.singleton.isChat = false;
        SetSelected(true);
    }

    public void SetView()
    {
        // Rows hidden as empty slots are skipped.
        if (!gameObject.activeInHierarchy) return;

        if (teamRid == Logic.CrossWarM.GetCrossLookOn())
        {
            viewLabel.SetActive(true);
        }
        else
        {
            viewLabel.SetActive(false);
        }
    }

    public void SetSelected(bool selected)
    {
        if (selected)
        {
            // Deselecting the previous row only hides its highlight; selectedItem is reassigned
            // before InitButtons, which reads it.
            if (selectedItem != null)
            {
                selectedItem.SetSelected(false);
            }
            selectedItem = this;

            ShowServerInfo();
            CrossWarGroup.singleton.InitButtons();
        }
        selectedOb.SetActive(selected);
    }

    void ShowServerInfo()
    {
        int win = Logic.CrossWarM.GetTeamWin(levelStage, crossGroup, teamRid);
        int lose = Logic.CrossWarM.GetTeamLose(levelStage, crossGroup, teamRid);
        List<string> ships = new List<string>();
        // The header line carries name, dist name, wins and losses, followed by a blank line and
        // one line per entry of members_info.
        ships.Add(string.Format("[ffc75a]" + L.CrossWarGroup_7, teamData["team_name"].AsString, teamData["dist_name"].AsString, win, lose));
        ships.Add(string.Empty);
        for (int i = 0; i < teamData["members_info"].AsArray.Count; i++)
        {
            LPCMapping xinfo = teamData["members_info"].AsArray[i].AsMapping;
            ships.Add(string.Format(L.CrossWarGroup_8, xinfo["name"].AsString, xinfo["level"].AsInt, PlayerStyle.DescCN(xinfo["style"].AsInt), xinfo["arena_score"].AsInt));
        }
        CrossWar.singleton.ShowInfo(ships);
    }
}
