/*
 * Draws one match record from a four-element array of two team keys and two scores. It hides every
 * widget when the value is null, not an array, or of another length. The scores choose which team
 * goes in the first label and which status icons show. SetStatus applies that choice, and the VS
 * sign and both flags are shown afterwards.
 */
using Logic;
using UnityEngine;
using Logic.LPC;

public class CrossWarRecordItem : MonoBehaviour
{
    public UILabel winTeam;
    public UISprite winFlag;
    public UILabel lostTeam;
    public UISprite lostFlag;
    public GameObject winStatus;
    public GameObject lostStatus;
    public GameObject fightStatus;
    public GameObject outStatus;
    public UILabel VSFlag;

    /// <summary>
    /// Holds the last valid record; invalid input leaves it unchanged.
    /// </summary>
    public LPCValue data;

    public void SetData(LPCValue data)
    {
        if (null == data || !data.IsArray || data.AsArray.Count != 4)
        {
            if (VSFlag != null)
            {
                VSFlag.gameObject.SetActive(false);
            }
            if (winFlag != null)
            {
                winFlag.gameObject.SetActive(false);
            }
            if (lostFlag != null)
            {
                lostFlag.gameObject.SetActive(false);
            }
            if (winTeam != null)
            {
                winTeam.gameObject.SetActive(false);
            }
            if (lostTeam != null)
            {
                lostTeam.gameObject.SetActive(false);
            }
            if (winStatus != null)
            {
                winStatus.SetActive(false);
            }
            if (lostStatus != null)
            {
                lostStatus.SetActive(false);
            }
            if (outStatus != null)
            {
                outStatus.SetActive(false);
            }
            if (fightStatus != null)
            {
                fightStatus.SetActive(false);
            }
            return;
        }
        this.data = data;
        string campA = data.AsArray[0].AsString;
        string campB = data.AsArray[1].AsString;
        int scoreA = data.AsArray[2].AsInt;
        int scoreB = data.AsArray[3].AsInt;
        // scoreA 1 puts team A first and scoreA 2 puts team B first. In both cases, scoreB 0 shows
        // the win and lost icons and scoreB 1 the win and out icons. scoreA 0 puts A first with
        // only the fight icon.
        if (scoreA == 1)
        {
            if (scoreB == 0)
            {
                SetStatus(campA, campB, true, true, false, false);
            }
            else if (scoreB == 1)
            {
                SetStatus(campA, campB, true, false, false, true);
            }

        }
        else if (scoreA == 2)
        {
            if (scoreB == 0)
            {
                SetStatus(campB, campA, true, true, false, false);
            }
            else if (scoreB == 1)
            {
                SetStatus(campB, campA, true, false, false, true);
            }
        }
        else if (scoreA == 0)
        {
            SetStatus(campA, campB, false, false, true, false);
        }

        if (VSFlag != null)
        {
            VSFlag.gameObject.SetActive(true);
        }
        if (winFlag != null)
        {
            winFlag.gameObject.SetActive(true);
        }
        if (lostFlag != null)
        {
            lostFlag.gameObject.SetActive(true);
        }
    }

    private void SetStatus(string campA, string campB, bool showWin, bool showLost, bool showFight, bool showOut)
    {
        if (winTeam != null)
        {
            // Only the first label's color tag depends on showWin; the second always uses the same
            // tag.
            winTeam.text = (showWin ? "[df624d]" : "[ffc75a]") + Logic.CrossWarM.GetTeamName(campA);
            winTeam.gameObject.SetActive(true);
        }
        if (lostTeam != null)
        {
            lostTeam.text = "[ffc75a]" + Logic.CrossWarM.GetTeamName(campB);
            lostTeam.gameObject.SetActive(true);
        }
        if (winStatus != null)
        {
            winStatus.SetActive(showWin);
        }
        if (fightStatus != null)
        {
            fightStatus.SetActive(showFight);
        }
        if (lostStatus != null)
        {
            lostStatus.SetActive(showLost);
        }
        if (outStatus != null)
        {
            outStatus.SetActive(showOut);
        }

        if (lostFlag != null)
        {
            // The lost flag switches its sprite name to Win exactly when the fight icon is shown.
            lostFlag.spriteName = showFight ? "Win" : "Lost";
        }
    }

}
