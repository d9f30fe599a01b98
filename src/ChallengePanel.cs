/*
 * Drives the challenge tab of the arena. It shows rows of opponent icons grouped into
 * ChallengePlayers, a summary of each row's cleared and opened state in the shared info panel, and
 * return, paid refresh and fight buttons. Awake registers a trigger on the arena field so every
 * row reloads when targets change, and OnDestroy removes it under the same key. The fight button
 * starts disabled and is switched by ChallengePlayerIcon's selection handling; ArenaChallenge then
 * throttles clicks and sends the challenge for the selected icon.
 */
using System.Collections.Generic;
using UnityEngine;
using Logic;

public class ChallengePanel : MonoBehaviour {

	public List<ChallengePlayers> playerList;
    public Texture returnBtn;
    public Texture refreshBtn;
    public Texture fightBtn;
    public UILabel challengeTimes;
    public UILabel time;

	/// <summary>
	/// Blocks repeat challenges for three Timer units after one is sent.
	/// </summary>
	private bool coolDown = false;
    private int ti = 0;

    private void Awake()
    {
        Scheduler.Call(delegate() {
            challengeTimes.text = string.Empty;
            time.text = string.Empty;
            // OnDestroy removes the registration under this same instance-ID-plus-"arena" key.
            ME.user.dbase.RegisterTriggerField(gameObject.GetInstanceID().ToString() + "arena", new string[] { "arena" },
                    new Task(OnTargetsChanged));
        });
    }

    /// <summary>
    /// Each row reloads its targets and box; the summary is redrawn only when nothing is selected,
    /// so the shown fighter info is not overwritten.
    /// </summary>
    private void OnTargetsChanged(object para, object[] list)
    {
        foreach(ChallengePlayers challengePlayers in playerList)
        {
            challengePlayers.UpdateDate();
        }
        if (ChallengePlayerIcon.selectedIcon == null)
        {
            ShowChallengeInfo();
        }
    }

    private void OnDestroy()
    {
        Scheduler.Call(delegate() {
            if (ME.isInGame)
            {
                ME.user.dbase.RemoveTriggerField(gameObject.GetInstanceID().ToString() + "arena");
            }
        });
    }


    // button
    public void ShowChallengePanel()
    {
        ShowChallengeBtns();
        if (ChallengePlayerIcon.selectedIcon != null)
        {
            ChallengePlayerIcon.selectedIcon.SetSelected(false);
            ChallengePlayerIcon.selectedIcon = null;
        }
        ShowChallengeInfo();
    }

    /// <summary>
    /// Lists rows from playerList[2] down to [0], so the list needs at least three rows; each line
    /// gets a grey tag when its row is not fully cleared and extra text when its box is unopened.
    /// </summary>
    private void ShowChallengeInfo()
    {
        List<string> info = new List<string>();
        info.Add(Logic.L.ChallengePanel_1);
        string isKill = string.Empty;
        string isOpened = string.Empty;

        if (!playerList[2].killAll)
        {
            isKill = "[8e8e8e]";
        }
        if (!playerList[2].opened)
        {
            isOpened = Logic.L.ChallengePanel_2;
        }
        info.Add(string.Format(Logic.L.ChallengePanel_3, "[d9d9d9]", isKill, isOpened));
        isKill = string.Empty;
        isOpened = string.Empty;

        if (!playerList[1].killAll)
        {
            isKill = "[8e8e8e]";
        }
        if (!playerList[1].opened)
        {
            isOpened = Logic.L.ChallengePanel_4;
        }
        info.Add(string.Format(Logic.L.ChallengePanel_5, "[46bfb8]", isKill, isOpened));
        isKill = string.Empty;
        isOpened = string.Empty;

        if (!playerList[0].killAll)
        {
            isKill = "[8e8e8e]";
        }
        if (!playerList[0].opened)
        {
            isOpened = Logic.L.ChallengePanel_6;
        }
        info.Add(string.Format(Logic.L.ChallengePanel_7, "[ffc75a]", isKill, isOpened));
        Arena.singleton.infoPanel.UpdateText(info);
    }

    private void ShowChallengeBtns()
    {
        Arena.singleton.infoPanel.ClearButton();
        Arena.singleton.infoPanel.AddButton(returnBtn, (index) => { Operation.CmdLeaveArena.Go(); });
        // Cost shown in the confirmation; the handler itself checks the gem attribute against 20.
        int refreshCost = COST.CHEST_REFRESH;
        Arena.singleton.infoPanel.AddButton(refreshBtn, (index) => {
            MenuFactory.ShowBoolDialogAltSound(string.Empty, string.Format(Logic.L.ChallengePanel_8, refreshCost.ToString()), (GameObject dialog) => {
                // Confirming a refresh drops the selection first, even when the gem check then
                // fails.
                if (ChallengePlayerIcon.selectedIcon != null)
                {
                    ChallengePlayerIcon.selectedIcon.SetSelected(false);
                    ChallengePlayerIcon.selectedIcon = null;
                }
                if (ME.user.QueryAttrib("gem") < 20)
                {
                    //gem不够
                    MenuFactory.ShowRechargeDialog();
                    return;
                }
                // Clears the info text, then asks for new targets.
                Arena.singleton.infoPanel.UpdateText(string.Empty);
                Operation.CmdArenaRefreshTarget.Go();
            },
            "ef_btn_005");
        });
        Arena.singleton.infoPanel.AddButton(fightBtn, (index) => { ArenaChallenge(); });
        // The fight button, index 2, starts disabled until an icon is picked.
        Arena.singleton.infoPanel.EnableButton(2, false, false);
    }

    private void ArenaChallenge()    
    {
        // Same 5000-tick click throttle as the ladder tab; ti is stamped before the coolDown
        // check.
        if (GameUtil.Tick - ti < 5000)
        {
            return;
        }
        ti = GameUtil.Tick;
		if(coolDown)
		{
			return;
		}

		coolDown = true;
		// When the Timer fires, ti is reset as well, so the next click passes; coolDown is only
		// touched if the panel still exists, since Unity makes a destroyed component compare equal
		// to null.
		new Timer ("ArenaChallengeCoolDown", 3, new Task ((object para, object[] list) => {
            ti = 0;
            if (this != null)
            {
                coolDown = false;
            }
        }));
		
		ChallengePlayerIcon icon = ChallengePlayerIcon.selectedIcon;
        // A selected icon that is killed or has an empty rid sends nothing, though the throttle
        // and coolDown are already set.
        if (icon != null && !icon.IsKilled && icon.rid != string.Empty)
        {
            Operation.CmdArenaChallenge.Go(icon.rid);
        }
    }   
}
