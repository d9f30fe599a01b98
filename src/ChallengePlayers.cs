/*
 * One row of five challenge targets plus its reward box. UpdateDate reads this row's slice of
 * arena/targets, marks killed icons and sets killAll and opened, which the box click handler and
 * ChallengePanel's summary read.
 */
using Logic;
using System.Collections.Generic;
using UnityEngine;

public class ChallengePlayers : MonoBehaviour {

	/// <summary>
	/// Row width; level picks which block of this many entries in arena/targets the row shows.
	/// </summary>
	private static int MAX_PLAYER_NUM = 5;

	public int level = 0;
    public UISprite rewardBox;
	public bool opened = false;
    public List<ChallengePlayerIcon> players = new List<ChallengePlayerIcon>();
    public bool killAll = true;

    void Awake()
    {
        Scheduler.Call(delegate()
        {
            UpdateDate();

            rewardBox.gameObject.GetComponent<CButton>().ClickHandler += delegate(GameObject sender)
            {
                // The box opens only when every target is killed and the bonus entry for this
                // level is 0; an unfinished row shows a message, and an opened box does nothing.
                if (killAll && ArenaM.GetBonus().AsArray[level].AsInt == 0)
                {
                    SoundPlay.Play("ef_btn_012", false, false, SoundPlay.SoundPlayMode.INTERRUPT);
                    Logic.Operation.CmdArenaOpenBox.Go(level);
                    return;
                }
                else if (!killAll)
                {
                    MessageM.ShowMessage(Logic.L.ChallengePlayers_1);
                    return;
                }
            };
        });
    }

    public void UpdateDate()
    {
        LPC.LPCArray targets = ME.user.Query("arena/targets").AsArray;
        killAll = true;
        for (int i = 0; i < MAX_PLAYER_NUM; i++)
        {
            // Row level 2 reads targets 10 to 14; arena/targets needs at least (level + 1) * 5
            // entries and players at least five icons.
            players[i].Rid = targets[i + level * MAX_PLAYER_NUM].AsString;
            players[i].IsKilled = (ArenaM.CheckResult(players[i].Rid) == 1);
            if (!players[i].IsKilled)
            {
                killAll = false;
            }
        }

        LPC.LPCValue bonus = ArenaM.GetBonus();
        // A bonus of 1 marks the box opened and stops its shine; otherwise a fully cleared row
        // shines and an unfinished one is dimmed to half brightness.
        if (bonus.AsArray[level].AsInt == 1)
        {
            opened = true;
            rewardBox.spriteName = "OpenBox" + level;
            rewardBox.color = new Color(1.0f, 1.0f, 1.0f, 1.0f);
            ShineCtr.StopShine(rewardBox.gameObject);
        }
        else if (killAll)
        {
            opened = false;
            rewardBox.spriteName = "Box" + level;
            rewardBox.color = new Color(1.0f, 1.0f, 1.0f, 1.0f);
            ShineCtr.StartShine(rewardBox.gameObject);
        }
        else
        {
            opened = false;
            rewardBox.spriteName = "Box" + level;
            rewardBox.color = new Color(0.5f, 0.5f, 0.5f, 1.0f);
            ShineCtr.StopShine(rewardBox.gameObject);
        }
    }
}
