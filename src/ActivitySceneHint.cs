/*
 * Switches highlight markers on an activity scene entry, choosing the condition from the HintName
 * string set on the component. Start first hides the event, combat and bonus markers. With an
 * empty HintName it uses one combined check; with a known name it checks only that activity's
 * manager. SetHint activates a marker and, when effects are on, attaches a glow effect once. This
 * class only ever passes bonusHint to SetHint, and clicking the entry hides every marker only in
 * the empty-name mode.
 */
using UnityEngine;
using Logic;

public class ActivitySceneHint : MonoBehaviour {
    public GameObject combatHint;
    public GameObject bonusHint;
    public GameObject eventHint;
    public GameObject festivalHint;
    public string HintName;

    GameObject lastOb;
	// Use this for initialization
	public void Start () 
    {
        // A HintName that matches none of the branches leaves every marker as it was.
        if (string.IsNullOrEmpty(HintName))
        {
            SetActivityBtnHint();
        }
        else if (HintName == "Weekendday")
        {
            ForceUnactive(eventHint);
            ForceUnactive(combatHint);
            ForceUnactive(bonusHint);

            if (ActivitySceneM.GetWeekendEndTime() > 0)
            {
                SetHint(bonusHint);
            }
        }
        else if (HintName == "NationalDay")
        {
            ForceUnactive(eventHint);
            ForceUnactive(combatHint);
            ForceUnactive(bonusHint);

            // Only these five festival types light the bonus marker; any other festival leaves it
            // hidden.
            if (ActivityM.curFestivalType == ActivityM.FestivalType.NationalDay
                || ActivityM.curFestivalType == ActivityM.FestivalType.LabourDay
                || ActivityM.curFestivalType == ActivityM.FestivalType.SpringDay
                || ActivityM.curFestivalType == ActivityM.FestivalType.ChristmasDay
                || ActivityM.curFestivalType == ActivityM.FestivalType.Anniversary)
            {
                SetHint(bonusHint);
            }
        }
        else if (HintName == "Duel")
        {
            ForceUnactive(eventHint);
            ForceUnactive(combatHint);
            ForceUnactive(bonusHint);

            if (DuelM.IsDuelOpen() || DuelM.bonusStep != 0)
            {
                SetHint(bonusHint);
            }
        }
        else if (HintName == "WorldBoss")
        {
            ForceUnactive(eventHint);
            ForceUnactive(combatHint);
            ForceUnactive(bonusHint);

            // While the world boss is open the marker always shows. Once it closes, the marker
            // shows for a pending supplement (LastJoinTime above 1 with canSupplement set), and
            // failing that for a claimable reward or step reward.
            if (WorldBossManager.IsOpen() == false)
            {
                if (WorldBossManager.LastJoinTime() > 1 && WorldBossManager.canSupplement)
                {
                    SetHint(bonusHint);
                }
                else
                {
                    if (WorldBossManager.CanGetReward() || WorldBossManager.CanGetStepReward())
                    {
                        SetHint(bonusHint);
                    }
                }
                 
            }
            else
            {
                SetHint(bonusHint);
            }
        }
        else if (HintName == "WorldCup")
        {
            ForceUnactive(eventHint);
            ForceUnactive(combatHint);
            ForceUnactive(bonusHint);
            if (WorldCupM.IsOpen())
            {
                SetHint(bonusHint);
            }
        }
        else if (HintName == "Escort")
        {
            ForceUnactive(eventHint);
            ForceUnactive(combatHint);
            ForceUnactive(bonusHint);
            if (EscortManager.IsOpen())
            {
                SetHint(bonusHint);
            }
        }
	}

    public void SetActivityBtnHint()
    {
        ForceUnactive(eventHint);
        ForceUnactive(combatHint);
        ForceUnactive(bonusHint);

        // The combined check covers only the weekend event, the anniversary festival, duel and
        // world cup; world boss, escort and the other festivals are not part of it.
        if (ActivitySceneM.GetWeekendEndTime() > 0
            || ActivityM.curFestivalType == ActivityM.FestivalType.Anniversary
            || DuelM.IsDuelOpen() || WorldCupM.IsOpen())
        {
            SetHint(bonusHint);
        }
    }

    /// <summary>
    /// Marker references may be left unassigned, so a null target is skipped.
    /// </summary>
    public void ForceUnactive(GameObject target)
    {
        if (target != null)
        {
            target.SetActive(false);
        }
    }

    /// <summary>
    /// Unlike the branches in Start, this also hides festivalHint.
    /// </summary>
    void HideAllHint()
    {
        ForceUnactive(eventHint);
        ForceUnactive(combatHint);
        ForceUnactive(bonusHint);
        ForceUnactive(festivalHint);
    }

    public void SetHint(GameObject target)
    {
        if (target == null)
        {
            return;
        }
        target.SetActive(true);

        // The marker has already been activated by this point; only the effect depends on the
        // effect setting.
        if (EffectM.showEffect == false)
        {
            return;
        }

        // An existing EffectHintTool means an effect is already attached, so repeated calls do not
        // stack effects.
        if (target.GetComponent<EffectHintTool>() == null)
        {
            if (string.IsNullOrEmpty(HintName))
            {
                // In the combined mode the smaller effect prefab is used with half the offset of
                // the named mode, (2.5, -1.5) against (5, -3). Both use the same depth and scale.
                EffectHintTool.Get(target).AttachEffect("EffectPrefabs/ef_ui_012s", target.transform, new Vector3(2.5f, -1.5f, -20), new Vector3(100, 100, 100));
            }
            else
            {
                EffectHintTool.Get(target).AttachEffect("EffectPrefabs/ef_ui_012", target.transform, new Vector3(5, -3f, -20), new Vector3(100, 100, 100));
            }
        }
    }

    void OnClick()
    {
        if (string.IsNullOrEmpty(HintName))
        {
            HideAllHint();
        }
    }

}
