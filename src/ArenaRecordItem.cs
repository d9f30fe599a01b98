/*
 * Renders one line of the arena battle log from a record mapping of type, name, rank and time, and
 * offers a revenge button on defeat lines. The owning panel calls ShowRecord with each record, or
 * with null for padding rows. The name kept from the last record shown is what the revenge button
 * sends. Awake sets the button's label and click handler and hides it until a defeat record shows
 * it.
 */
using Logic;
using System;
using System.Globalization;
using UnityEngine;

public class ArenaRecordItem : MonoBehaviour
{
    /// <summary>
    /// Values of the record's type field; type 3 has no case in ShowRecord, so such a record leaves
    /// the label empty.
    /// </summary>
    private const int ARENA_RECORD_LOSE = 2;    //战败
    private const int ARENA_RECORD_WIN = 1;     //获胜
    private const int ARENA_RECORD_CHOP = 3;    //被挑衅
    private const int ARENA_RECORD_REVENGED = 4;    //记录反击
    private const int ARENA_RECORD_LOSE_ACV = 5;    //挑战失败增加PVP次数
    private const int ARENA_RECORD_WIN_PAS = 6;     //被挑战成功

    public UILabel recordLabel;
    public GameObject revengeBtn;

    /// <summary>
    /// Opponent name from the last record shown; the revenge command is sent with it.
    /// </summary>
    private string playerName;

    private void Awake()
    {
        Scheduler.Call(delegate() {
            revengeBtn.GetComponentInChildren<UILabel>().text = L.ArenaRecordPanel_3;
            revengeBtn.GetComponent<CButton>().ClickHandler += delegate(GameObject sender) {
                ArenaRevenge();
            };
            revengeBtn.SetActive(false);
        });
    }

    public void ShowRecord(LPC.LPCValue record)
    {
        // Null or non-mapping records, as passed for padding rows, blank the label.
        if (record == null || !record.IsMapping)
        {
            recordLabel.text = string.Empty;
            return;
        }
        int type = record.AsMapping["type"].AsInt;
        playerName = record.AsMapping["name"].AsString;
        // The sign of rank is dropped here, so the rank > 0 tests below only split out a zero
        // rank.
        int rank = Mathf.Abs(record.AsMapping["rank"].AsInt);
        // When the time string does not parse as yyyyMMddHHmmss, the exception is swallowed and
        // the current local time is shown.
        DateTime time = DateTime.Now;
        try
        {
            time = DateTime.ParseExact(record.AsMapping["time"].AsString, "yyyyMMddHHmmss", CultureInfo.InvariantCulture);
        }
        catch (Exception e)
        {
        }
        
        string info = string.Empty;
        // Defeat and revenge lines use the red tag [df624d] and win lines the green [b6ff83]; each
        // format also gets the date as MM-dd and the time as HH:mm:ss. Any type without a case
        // leaves info empty.
        switch (type)
        {
            case ARENA_RECORD_LOSE:
                //您挑战“$N$”失败，排名不变" + COLOR_FAILED_RECORD + "[$月$日 $时$分$秒][-]";
                if (rank > 0)
                {
                    info = string.Format(Logic.L.ArenaRecordItem_1, playerName, rank, "[df624d]", time.ToString("MM-dd"), time.ToString("HH:mm:ss"));
                }
                else
                {
                    info = string.Format(Logic.L.ArenaRecordItem_2, playerName, rank, "[df624d]", time.ToString("MM-dd"), time.ToString("HH:mm:ss"));
                }
                // Only defeat records turn the revenge button on; ShowRecord never turns it off,
                // so it stays hidden only through Awake.
                revengeBtn.SetActive(true);
                break;
            case ARENA_RECORD_WIN:
                //您挑战“$N$”成功，排名提升到第$N$名！  COLOR_SUCCESSED_RECORD + "[$月$日 $时$分$秒][-]";
                if (rank > 0)
                {
                    info = string.Format(Logic.L.ArenaRecordItem_3, playerName, rank, "[b6ff83]", time.ToString("MM-dd"), time.ToString("HH:mm:ss"));
                }
                else
                {
                    info = string.Format(Logic.L.ArenaRecordItem_4, playerName, rank, "[b6ff83]", time.ToString("MM-dd"), time.ToString("HH:mm:ss"));
                }
                break;
            case ARENA_RECORD_REVENGED:
                //您反击“$N$”成功，对方排名下降到第$N$名。" + COLOR_SUCCESSED_RECORD + "[$月$日 $时$分$秒][-]
                if (rank > 0)
                {
                    info = string.Format(Logic.L.ArenaRecordItem_5, playerName, rank, "[df624d]", time.ToString("MM-dd"), time.ToString("HH:mm:ss"));
                }
                else
                {
                    info = string.Format(Logic.L.ArenaRecordItem_6, playerName, rank, "[df624d]", time.ToString("MM-dd"), time.ToString("HH:mm:ss"));
                }
                break;
            // Types 5 and 6 leave rank out of their format arguments.
            case ARENA_RECORD_LOSE_ACV:
                //您挑战“$N$”失败，排名不变，获得１次挑战次数" + COLOR_FAILED_RECORD + "[$月$日 $时$分$秒][-]
                info = string.Format(Logic.L.ArenaRecordItem_7, playerName, "[df624d]", time.ToString("MM-dd"), time.ToString("HH:mm:ss"));
                break;
            case ARENA_RECORD_WIN_PAS:
                //您在竞技场挑战中，胜利挑战了“$N$”！" + COLOR_SUCCESSED_RECORD + "[$月$日 $时$分$秒][-]
                info = string.Format(Logic.L.ArenaRecordItem_8, playerName, "[b6ff83]", time.ToString("MM-dd"), time.ToString("HH:mm:ss"));
                break;
        }
        recordLabel.text = info;
    }

    /// <summary>
    /// During the defeat cooldown, revenge asks for confirmation and then sends directly; otherwise
    /// it needs a non-empty name and goes through Arena.CheckFightTime.
    /// </summary>
    private void ArenaRevenge()
    {
        if (ArenaM.GetLadderFailTime() - Communicate.ServerTime > 0)
        {
            MenuFactory.ShowBoolDialog(Logic.L.ArenaRecordItem_9, Logic.L.ArenaRecordItem_10, (GameObject dialog) => {
                Operation.CmdArenaRevenge.Go(playerName);
            });
        }
        else
        {
            if (!string.IsNullOrEmpty(playerName))
            {
                Arena.singleton.CheckFightTime(delegate() {
                    Operation.CmdArenaRevenge.Go(playerName);
                });

            }
        }
    }
}
