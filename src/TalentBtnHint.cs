/*
 * Shows the talent button only while the talen menu entry is active and marks it when the player
 * can afford a talent upgrade. Level changes rerun the menu check and talent field changes rerun
 * the affordability check, both through dbase triggers keyed by instance id and removed in
 * OnDestroy.
 */
using UnityEngine;
using Logic;

public class TalentBtnHint : MonoBehaviour
{
    public GameObject hint;
    GameObject effect;
    
    void Awake()
    {
        Scheduler.Call(
        () =>
        {
            LevelUp();
            ME.user.dbase.RegisterTriggerField(gameObject.GetInstanceID().ToString() + "level", new string[] { "level" }, new Task(delegate(object para, object[] list)
            {
                LevelUp();
            }));
            ME.user.dbase.RegisterTriggerField(gameObject.GetInstanceID().ToString() + "talent", new string[] { "talent" ,"talent_fast_times"}, new Task(delegate(object para, object[] list)
            {
                CheckTalent();
            }));

        });
    }

    void OnDestroy()
    {
        Scheduler.Call(
        () =>
        {
            if (ME.isInGame)
            {
                ME.user.dbase.RemoveTriggerField(gameObject.GetInstanceID().ToString() + "level");
                ME.user.dbase.RemoveTriggerField(gameObject.GetInstanceID().ToString() + "talent");
            }
        });
    }

    /// <summary>
    /// Hiding the whole object hides the marker with it; CheckTalent runs only when the entry is
    /// active.
    /// </summary>
    void LevelUp()
    {
        if (MainMenu.CheckActive("talen"))
        {
            gameObject.SetActive(true);
            CheckTalent();
        }
        else
        {
            gameObject.SetActive(false);
        }
    }

    void CheckTalent()
    {
        // && binds tighter than ||: enough talent for the cost, or a VIP rank above 4 together
        // with a zero gem cost, qualifies.
        if (ME.user.QueryAttrib("talent") >= TalentM.GetTalentCost()||VipM.GetUserVipRankLevel()>4&&TalentM.GetTalentGemCost()==0)
        {
            // A talent_skill_point of exactly 120 keeps the marker hidden even when an upgrade is
            // affordable.
            if (ME.user.QueryAttrib("talent_skill_point") != 120)
            {
                hint.SetActive(true);
            }
            else
            {
                hint.SetActive(false);
                if (effect != null)
                {
                    Object.DestroyObject(effect);
                }
            }
        }
        else
        {
            hint.SetActive(false);
            if (effect != null)
            {
                Object.DestroyObject(effect);
            }
        }
    }
}
