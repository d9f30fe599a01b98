/*
 * Shows one row of a cross war team list. SetData fills the name, type and a status line from a
 * team mapping, and a click makes this the single selected row. The static selectedItem holds the
 * current row across all rows, and each selection is passed on to CrossWarTeamViewList.singleton.
 * A null mapping hides the row.
 */
using UnityEngine;

public class CrossWarTeamViewItem : MonoBehaviour {

    public UILabel nameLabel;

    public UILabel LvlLabel;

    public UISprite teamStatus;

    public UILabel teamStatusLabel;

    public GameObject selectedOb;

    /// <summary>
    /// Shared by all rows so that selecting one can clear the previous one.
    /// </summary>
    public static CrossWarTeamViewItem selectedItem;

    private Logic.LPC.LPCMapping TeamData;

    public void SetData(Logic.LPC.LPCMapping data)
    {
        TeamData = data;
        if (data != null)
        {
            // A team whose team_member holds the player's own rid is selected at once and its name
            // gets a highlight color tag.
            string rid = Logic.ME.GetRid();
            Logic.LPC.LPCArray team = data["team_member"].AsArray;
            string colorStr = string.Empty;
            for (int i = 0; i < team.Count;i++ )
            {
                if (rid == team[i].AsString)
                {
                    SetSelected(true);
                    colorStr = "[e4751b]";
                    break;
                }
            }

            nameLabel.text = colorStr + data["team_name"].AsString;
            LvlLabel.text = "[ffc75a]" + data["type"].AsString;

            string curPrepareStage = Logic.CrossWarM.GetCrossStage();
            // In the group stage or its preparation, a dieout of 0 means the team is still in, any
            // other value means eliminated and grays the row, and no dieout key means no result
            // yet.
            if (Logic.CrossWarM.IsGroupStage(curPrepareStage) || curPrepareStage == "group_prepare")
            {
                //是否在小组赛
                if (data.ContainsKey("dieout"))
                {
                    int dieout = data["dieout"].AsInt;
                    if (dieout == 0)
                    {
                        _SetStatusUI(string.Empty, "[ffc75a]" + L.CrossWarTeamViewItem_6, false);
                    }
                    else//小组赛淘汰
                    {
                        _SetStatusUI("淘汰", L.CrossWarTeamViewItem_2, true);
                    }
                }
                else//还没通知小组赛战绩
                {
                    _SetStatusUI(string.Empty, string.Empty, false);
                }
            }
            else//是淘汰赛阶段
            {
                //获得最高轮数
                int roundMax = 0;

                // In the knockout stage, -1 or any dieout key means eliminated, 0 means not yet
                // played, 1 means champion, and 2 and 3 have their own labels. Higher rounds use a
                // formatted label, so 4 fills the number 4 into L.CrossWarTeamViewItem_4.
                roundMax = Logic.CrossWarM.GetTeamTopRound(data["type"].AsString, data["team_rid"].AsString);
                if (roundMax == -1 || data.ContainsKey("dieout"))
                {
                    //失败
                    _SetStatusUI("淘汰", L.CrossWarTeamViewItem_2, true);
                }
                else if (roundMax == 0)
                {
                    //0是没赛过
                    _SetStatusUI(string.Empty, string.Empty, false);
                }
                else if (roundMax == 1)
                {
                    _SetStatusUI("冠军", "[ffc75a]" + L.CrossWarTeamViewItem_1, false);
                }
                else if (roundMax == 2)
                {
                    _SetStatusUI(string.Empty, "[ffc75a]" + L.CrossWarTeamViewItem_3, false);
                }
                else if (roundMax == 3)
                {
                    _SetStatusUI(string.Empty, "[ffc75a]" + L.CrossWarTeamViewItem_5, false);
                }
                else
                {
                    _SetStatusUI(string.Empty, "[ffc75a]" + string.Format(L.CrossWarTeamViewItem_4, roundMax), false);
                }
            }
        }
        else
        {
            gameObject.SetActive(false);
        }
    }



    /// <summary>
    /// Sets the status text and grays or restores the whole row.
    /// </summary>
    void _SetStatusUI(string spriteName, string tip, bool bGray)
    {
        teamStatusLabel.text = tip;

        if (bGray)
        {
            GrayCtr.StartGray(gameObject);
        }
        else
        {
            GrayCtr.StopGray(gameObject);
        }
    }

    void OnClick()
    {
        SoundPlay.Play("ef_btn_011", false, false, SoundPlay.SoundPlayMode.INTERRUPT);
        SetSelected(true);
    }

    /// <summary>
    /// Selecting calls SetSelected(false) on the previous row, which only hides its marker, then
    /// reports this team to the list; deselecting just hides the marker.
    /// </summary>
    public void SetSelected(bool selected)
    {
        if (selected)
        {
            if (selectedItem != null)
            {
                selectedItem.SetSelected(false);
            }
            selectedItem = this;
            CrossWarTeamViewList.singleton.SetTeamSelected(TeamData);
        }
        selectedOb.SetActive(selected);
    }

}
