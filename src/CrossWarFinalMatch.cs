/*
 * Shows the cross-war final bracket for one level stage, with eight teams per page and seven
 * connector lines, and drives the view and bet buttons in CrossWar's shared info panel. Awake
 * hides the screen unless the finals are running. Otherwise it builds the team and line widgets
 * and subscribes to look-on field changes and to bet, result and champion messages, all keyed by
 * this object's instance id and removed in OnDestroy. ShowTeams fills the eight slots, then
 * ShowLines traces each team through the later rounds to set every line. Selecting a team in
 * FinalMatchServer enables the buttons; disabling the screen clears the shared selection.
 */
using UnityEngine;
using System.Collections.Generic;
using Logic;
using Logic.LPC;
using static Logic.Operation;

public class CrossWarFinalMatch : MonoBehaviour 
{
    public UILabel title;
    public UILabel round;
    public UILabel pageLabel;
    public Texture viewTex;
    public Texture gameTex;
    public Texture gemTex;
    public GameObject win1;
    public GameObject win2;
    public GameObject teamParent;
    /// <summary>
    /// Created in InitTeams from the children Server0 to Server7; index i is slot i on the current
    /// page.
    /// </summary>
    private List<FinalMatchServer> teams;
    public GameObject linesParent;
    /// <summary>
    /// Line0 to Line3 join pairs of slots, Line4 and Line5 join each half, and Line6 is the page's
    /// final; see GetFinalResult.
    /// </summary>
    private List<FinalMatchLine> lines;
    public GameObject pageUp;
    public GameObject pageDown;
    public CButton changeLevelStageBtn;
    
    public static CrossWarFinalMatch singleton;
    /// <summary>
    /// Teams per page; GetFinalResult also uses a literal 8 for the page offset, so both must
    /// change together.
    /// </summary>
    private const int PAGE_SIZE = 8;
    /// <summary>
    /// Page count for the current stage; it is set to 1 in the last-four view.
    /// </summary>
    private int totolPage = 0;
    private int page = 0;
    /// <summary>
    /// Number of buttons on the shared panel: 3, or 4 at user level 20 and above. btnSum-2 and
    /// btnSum-1 address the view and bet buttons.
    /// </summary>
    private int btnSum = 0;
    private string levelStage = string.Empty;

    private void Awake()
    {
        Scheduler.Call(delegate()
        {
            singleton = this;
            
            if (ME.user.QueryAttrib("level") >= 20)
            {
                btnSum = 4;
            }
            else
            {
	            btnSum = 3;            
            }

            // Outside the finals the screen is hidden, and none of the hooks below are registered.
            if (!CrossWarM.IsFinalMatch())
            {
                gameObject.SetActive(false);
                return;
            }
            
            // The stage starts as the one for the user's own level.
            levelStage = CrossWarM.GetSafeLevelStage(ME.user.QueryAttrib("level"));
            if (CrossWarM.IsLastFourMatch(levelStage))
            {
                win1.SetActive(false);
                win2.SetActive(true);
                win2.GetComponentInChildren<UILabel>().text = L.CrossWarFinalMatch_12;
            }
            else
            {
                win1.SetActive(true);
                win2.SetActive(false);
                win1.GetComponentInChildren<UILabel>().text = L.CrossWarFinalMatch_13;
            }

            U3DUtil.FindChild(changeLevelStageBtn.gameObject, "Label").GetComponent<UILabel>().text = "[ffc75a]" + L.CrossWarFinalMatch_15;
            changeLevelStageBtn.ClickHandler += OnChangeLevelStage;
            pageUp.GetComponent<CButton>().ClickHandler += this.PageUp;
            pageDown.GetComponent<CButton>().ClickHandler += this.PageDown;

            ShowRoundInfo();
            InitTeams();
            
            // Any change to the user's cross_look_on field refreshes every slot's viewing marker.
            ME.user.dbase.RegisterTriggerField(gameObject.GetInstanceID().ToString(), new string[]{"cross_look_on"}, new Task(UpdateLookOn));

            MsgM.RegisterDoneHook("msg_cross_bet_on", gameObject.GetInstanceID().ToString(), UpdateBetOn);
            MsgM.RegisterDoneHook("msg_cross_final_result", gameObject.GetInstanceID().ToString(), delegate(string cmd, Logic.LPC.LPCValue para)
            {
                // A new final result re-reads the stage from the user's level, which replaces a
                // stage picked through ChangeLevelStage.
                levelStage = CrossWarM.GetSafeLevelStage(ME.user.QueryAttrib("level"));
                ShowTeams();
                ShowRoundInfo();
            });
            MsgM.RegisterDoneHook("msg_cross_last_champion", gameObject.GetInstanceID().ToString(), delegate(string cmd, Logic.LPC.LPCValue para) 
            {
                ShowTeams();
            });
        });
    }
    
    private void OnChangeLevelStage(GameObject sender)
    {
        CrossWarLevelStageList.Show(CrossWarM.GetFinalScheduleLevelStageList());
    }
    
    private void Start()
    {
        Scheduler.Call(delegate()
        {
           // Depends on levelStage and the team widgets that Awake's deferred setup prepares.
           InitButtons();
           ShowTeams(); 
        });
    }
    
    private void OnDestroy()
    {
        Scheduler.Call(delegate()
        {
           if (ME.isInGame)
           {
               ME.user.dbase.RemoveTriggerField(gameObject.GetInstanceID().ToString());
           }
           MsgM.RemoveDoneHook("msg_cross_bet_on", gameObject.GetInstanceID().ToString());
           MsgM.RemoveDoneHook("msg_cross_final_result", gameObject.GetInstanceID().ToString());
           MsgM.RemoveDoneHook("msg_cross_last_champion", gameObject.GetInstanceID().ToString());
        });
    }
    
    private void OnEnable()
    {
        // OnEnable can run while CrossWar.singleton is null; in that case the buttons and info
        // text are left unchanged.
        if (CrossWar.singleton == null)
        {
            return;
        }
        InitButtons();
        CrossWar.singleton.isChat = true;
        CrossWar.singleton.ShowInfo(ChatUIM.chatMsg);
    }
    
    private void OnDisable()
    {
        // The selection is static and shared, so it is cleared when this screen hides; this stops
        // a team from the hidden screen driving the buttons.
        if (FinalMatchServer.selectedItem != null)
        {
            FinalMatchServer.selectedItem.SetSelected(false);
        }
        FinalMatchServer.selectedItem = null;
    }
    
    private void UpdateLookOn(object para, object[] list)
    {
        foreach (FinalMatchServer team in teams)
        {
            team.SetLookOn();
        }
    }
    
    private void ShowRoundInfo()
    {
        // With more than four teams left, the text shows the number of results, the teams left and
        // the matches as restNum / 2, so 16 left gives 8 matches. Three or four left, and two or
        // fewer, each get a fixed text.
        int restNum = CrossWarM.GetFinalRestNum(levelStage);
        if (restNum > 4)
        {
            round.text = string.Format("[b6ff83]" + L.CrossWarFinalMatch_1, CrossWarM.GetFinalResult(levelStage).AsArray.Count, restNum, restNum / 2);
        }
        else if (restNum > 2)
        {
            round.text = "[b6ff83]" + L.CrossWarFinalMatch_2;
        }
        else
        {
            round.text = "[b6ff83]" + L.CrossWarFinalMatch_3;
        }
        
        title.text = string.Format(L.CrossWarFinalMatch_4, levelStage);
    }
    
    private void UpdateBetOn(string cmd, Logic.LPC.LPCValue para)
    {
        foreach (FinalMatchServer team in teams)
        {
            team.SetGameble();
        }
    }
    
    public void InitButtons()
    {
        // Rebuilds both final-match buttons on the shared panel on every call, so a stage change
        // also updates the bet price.
        CrossWar.singleton.ClearButtons();

        CrossWar.singleton.InfoPanel.AddButton(viewTex, delegate(int index) 
        {
            if (FinalMatchServer.selectedItem == null)
            {
                return;
            }
            // Marks the selected team as the one to watch; does nothing without a selection.
            CmdCrossMarkLookOnDist.Go(FinalMatchServer.selectedItem.teamRid);
        });
        
        // Turns the number of teams left into an index into the bet description: 16 gives
        // (int)log2(16) - 1 = 3, 8 gives 2, 4 gives 1 and 2 gives 0. Values of 1 or less are kept
        // as they are.
        int rest = CrossWarM.GetFinalRestNum(levelStage);
        if (rest > 1)
        {
            rest = (int)Mathf.Log(rest, 2) - 1;
        }

        // The closure captures desc and rest, so the prices checked at click time are those from
        // this InitButtons call.
        LPCValue desc = CrossWarM.GetBetOnDesc();
        
        CrossWar.singleton.InfoPanel.AddButton(gameTex, delegate(int index) 
        {
            if (FinalMatchServer.selectedItem == null)
            {
                return;
            }
            
            MenuFactory.ShowBoolDialog(string.Format(L.CrossWarFinalMatch_5, 
        		desc.AsArray[rest].AsMapping["gem"].AsInt, 
        		CrossWarM.GetTeamName(FinalMatchServer.selectedItem.teamRid), 
        		"[b6ff83]", 
        		desc.AsArray[rest].AsMapping["money"].AsInt, 
        		desc.AsArray[rest].AsMapping["other"].AsInt), string.Empty, delegate(GameObject dialog)
        	{
        	    // The gem check happens after the user confirms; with too few gems, the recharge
        	    // dialog opens instead of a bet being placed.
        	    if (ME.user.QueryAttrib("gem") < desc.AsArray[rest].AsMapping["gem"].AsInt)
        	    {
        	        MenuFactory.ShowRechargeDialog();
        	        return;
        	    }
            	    
            	CmdCrossBetOn.Go(FinalMatchServer.selectedItem.teamRid);
            	// The bet button is disabled as soon as the bet is sent, without waiting for a
            	// reply.
            	CrossWar.singleton.InfoPanel.EnableButton(index, false, true);
            });
        });
        // Shows the gem price on the bet button, the last of the btnSum buttons.
        CrossWar.singleton.InfoPanel.SetButtonCost(btnSum-1, desc.AsArray[rest].AsMapping["gem"].AsInt, gemTex);

        // Both buttons start disabled until a team is selected.
        DisableButtons();
    }
    
    /// <summary>
    /// Called from FinalMatchServer.ShowTeamInfo after a team is picked, so selectedItem must be
    /// set. The view button is always enabled; the bet button is enabled only when
    /// CrossWarM.CanBetOn allows it for this stage and team.
    /// </summary>
    public void EnableButtons()
    {
        CrossWar.singleton.InfoPanel.EnableButton(btnSum - 2, true, false);
        if (CrossWarM.CanBetOn(levelStage, FinalMatchServer.selectedItem.teamRid))
        {
            CrossWar.singleton.InfoPanel.EnableButton(btnSum - 1, true, false);
        }
        else
        {
            CrossWar.singleton.InfoPanel.EnableButton(btnSum - 1, false, true);
        }
    }
    
    public void DisableButtons()
    {
        CrossWar.singleton.InfoPanel.EnableButton(btnSum - 2, false, false);
        CrossWar.singleton.InfoPanel.EnableButton(btnSum - 1, false, true);
    }
    
    public void ChangeLevelStage(string stage)
    {
        levelStage = stage;
        // The chosen stage is also stored on CrossWar, and the page resets to the first.
        CrossWar.curSelectedFinalLvlStage = stage;
        page = 0;
        ShowRoundInfo();
        InitButtons();
        ShowTeams();
    }
    
    private void PageUp(GameObject sender)
    {
        // A move past the last page is ignored. After a move, each arrow is greyed at its end:
        // with 2 pages, moving to page 1 greys pageUp and restores pageDown.
        if (page >= totolPage - 1)
        {
            return;
        }
        page++;
        if (page <= 0)
        {
            GrayCtr.StartGray(pageDown);
        }
        else
        {
            GrayCtr.StopGray(pageDown);
        }
        if (page >= totolPage - 1)
        {
            GrayCtr.StartGray(pageUp);
        }
        else
        {
            GrayCtr.StopGray(pageUp);
        }
        ShowTeams();
    }
    
    private void PageDown(GameObject sender)
    {
        // Mirrors PageUp: a move below page 0 is ignored, and both arrows are re-greyed after the
        // move.
        if (page <= 0)
        {
            return;
        }
        page--;
        if (page <= 0)
        {
            GrayCtr.StartGray(pageDown);
        }
        else
        {
            GrayCtr.StopGray(pageDown);
        }
        if (page >= totolPage - 1)
        {
            GrayCtr.StartGray(pageUp);
        }
        else
        {
            GrayCtr.StopGray(pageUp);
        }
        ShowTeams();
    }
    
    private void InitTeams()
    {
        teams = new List<FinalMatchServer>();
        // The widgets are added at run time to eight children that must exist under teamParent,
        // and seven lines under linesParent.
        for (int i = 0; i < PAGE_SIZE; i++)
        {
            FinalMatchServer team = U3DUtil.FindChild(teamParent, "Server" + i).AddComponent<FinalMatchServer>();
            teams.Add(team);
        }
        
        lines = new List<FinalMatchLine>();
        for (int i = 0; i < 7; i++)
        {
            FinalMatchLine line = U3DUtil.FindChild(linesParent, "Line" + i).AddComponent<FinalMatchLine>();
            lines.Add(line);
        }
    }
    
    private void ShowTeams()
    {
        // The last-four view puts up to eight team indices from GetFinalTeam on one page and turns
        // each index into a rid. Unused slots get an empty rid, shown as a placeholder, and -1 for
        // the lose check.
        if (CrossWarM.IsLastFourMatch(levelStage))
        {
            totolPage = 1;
            List<int> finalTeam = CrossWarM.GetFinalTeam(levelStage, PAGE_SIZE);
            for (int i = 0; i < finalTeam.Count; i++)
            {
                teams[i].SetTeamName(levelStage, CrossWarM.GetTeamRidByTeamIndex(levelStage, finalTeam[i]));
                teams[i].SetLose(finalTeam[i]);
            }
            for (int i = finalTeam.Count; i < PAGE_SIZE; i++)
            {
                teams[i].SetTeamName(levelStage, string.Empty);
                teams[i].SetLose(-1);
            }
        }
        else
        {
            // Otherwise slot i shows schedule entry PAGE_SIZE * page + i, so page 1 slot 3 is
            // entry 11; slots beyond the end of the schedule are left empty.
            totolPage = Mathf.CeilToInt(CrossWarM.GetFinalTeamNum(levelStage) / PAGE_SIZE);
            LPCValue finalTeam = CrossWarM.GetFinalSchedule(levelStage);
            for (int i = 0; i < PAGE_SIZE; i++)
            {
                if (finalTeam.AsArray.Count > PAGE_SIZE * page + i)
                {
                    string team = finalTeam.AsArray[PAGE_SIZE * page + i].AsString;
                    teams[i].SetTeamName(levelStage, team);
                    teams[i].SetLose(PAGE_SIZE * page + i);
                }
                else
                {
                    teams[i].SetTeamName(levelStage, string.Empty);
                    teams[i].SetLose(-1);
                }
            }
        }
        // Page numbers shown to the user start at 1.
        pageLabel.text = string.Format(L.CrossWarFinalMatch_7, (page + 1), totolPage);
        ShowLines();
    }
    
    private void ShowLines()
    {
        // In lineTypes, 0 is an undecided line, -1 means the left side advanced and 1 means the
        // right side advanced.
        List<int> lineTypes = GetFinalResult();
        for (int i = 0; i < lines.Count; i++)
        {
            FinalMatchLine line = lines[i];
            if (i < lineTypes.Count)
            {
                line.SetResult(lineTypes[i]);
            }
            else
            {
                line.SetResult(0);
            }
        }
    }
    
    private List<int> GetFinalResult()
    {
        List<int> lineTypes = new List<int>();
        for (int i = 0; i < lines.Count; i++)
        {
            lineTypes.Add(0);
        }
        
        List<int> finalTeam = CrossWarM.GetFinalTeam(levelStage, PAGE_SIZE);
        for (int i = 0; i < PAGE_SIZE; i++)
        {
            // The page offset uses a literal 8; in the last-four view, the slot's team index from
            // GetFinalTeam replaces it.
            int teamIndex = page * 8 + i;
            if (CrossWarM.IsLastFourMatch(levelStage))
            {
                if (i >= finalTeam.Count)
                {
                    continue;
                }
                teamIndex = finalTeam[i];
            }
            
            // With one page, the three lists hold 4, 2 and 1 teams.
            List<int> round = CrossWarM.GetFinalTeam(levelStage, (totolPage * PAGE_SIZE) / 2);
            if (round.Contains(teamIndex))
            {
                if (i % 2 == 0)
                {
                    lineTypes[i / 2] = -1;
                }
                else
                {
                    lineTypes[i / 2] = 1;
                }
            }
            else
            {
                continue;
            }
            
            round = CrossWarM.GetFinalTeam(levelStage, (totolPage * PAGE_SIZE) / 4);
            if (round.Contains(teamIndex))
            {
                if (i % 4 < 2)
                {
                    lineTypes[4 + i / 4] = -1;
                }
                else
                {
                    lineTypes[4 + i / 4] = 1;
                }
            }
            else
            {
                continue;
            }
            
            round = CrossWarM.GetFinalTeam(levelStage, (totolPage * PAGE_SIZE) / 8);
            if (round.Contains(teamIndex))
            {
                if (i % 8 < 4)
                {
                    lineTypes[6] = -1;
                }
                else
                {
                    lineTypes[6] = 1;
                }
            }
        }
        return lineTypes;
    }
}
