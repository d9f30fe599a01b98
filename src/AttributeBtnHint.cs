/*
 * Shows a marker on the attribute button when HintM's hintsOnMoor entry "BloodyAltar" contains the
 * ATTR flag. Check runs once in Awake and again whenever daily_upgrade_pet changes; the trigger is
 * keyed by instance ID and removed in OnDestroy.
 */
using UnityEngine;
using Logic;

public class AttributeBtnHint : MonoBehaviour {

    public GameObject hint; 

    void Awake()
    {
        Scheduler.Call(delegate
        {
            ME.user.dbase.RegisterTriggerField(gameObject.GetInstanceID().ToString(), new string[] { "daily_upgrade_pet" },
            new Task(new Task.taskFunc(delegate
            {
                Check();
            })));
            Check();
        });
    }

    void OnDestroy()
    {
        Scheduler.Call(delegate
        {
            if (ME.isInGame)
            {
                ME.user.dbase.RemoveTriggerField(gameObject.GetInstanceID().ToString());
            }

        });
    }


    void Check()
    {
        // When not in game, the marker keeps its current state.
        if (!ME.isInGame)
        {
            return;
        }

        if (HintM.hintsOnMoor.ContainsKey("BloodyAltar") && HintM.hintsOnMoor["BloodyAltar"].IndexOf(HintM.HINT_FLAG.ATTR) >= 0)
        {
            ShowHint(true);
        }
        else
        {
            ShowHint(false);
        }
    }

    void ShowHint(bool enable)
    {
        hint.SetActive(enable);
    }
}
