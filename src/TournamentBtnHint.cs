/*
 * Shows the tournament button from level 20 and marks it with a Hint child and a downloaded
 * particle effect while a reward can be claimed or a tournament step is active. It rechecks on
 * activity time notifications for the tournament task and on level changes. The static isShow flag
 * is shared by all instances and readable by other code.
 */
using System;
using UnityEngine;
using Logic;
using Logic.LPC;

public class TournamentBtnHint : MonoBehaviour
{
    public static bool isShow = false; 
    
    GameObject effect;
    GameObject hint;

    void Awake()
    {
        Scheduler.Call(
        () =>
        {
            MsgM.RegisterDoneHook("msg_notify_activity_time", gameObject.GetInstanceID().ToString(), (string cmd, LPCValue para) =>
                {
                    if (para.AsMapping["task_name"].AsString == "tournament")
                    {
                        CheckTournament();
                    }

                });
            ME.user.dbase.RegisterTriggerField(gameObject.GetInstanceID().ToString(), new string[] { "level" }, new Task(delegate(object para, object[] list){
                CheckTournament();
            }));
            // The marker is found by child name; ShowHint does nothing if no Hint child exists.
            hint = U3DUtil.FindChild(gameObject, "Hint");
            CheckTournament();
        });
    }

    void OnDestroy()
    {
        MsgM.RemoveDoneHook("msg_notify_activity_time", gameObject.GetInstanceID().ToString());
        if (ME.isInGame)
        {
            ME.user.dbase.RemoveTriggerField(gameObject.GetInstanceID().ToString());
        }
        
    }


    void CheckTournament()
    {
        // Below level 20 the whole button is hidden and the effect state is left as it was.
        if (ME.user.QueryAttrib("level") < 20)
        {
            gameObject.SetActive(false);
            return;
        }
        gameObject.SetActive(true);
        ShowEffect();
    }

    void ShowEffect()
    {
        // A GetStep of 0 or more counts as an active tournament.
        if (TournamentM.CanGetReward() || TournamentM.GetStep() >= 0)
        {
            isShow = true;
            if (EffectM.showEffect)
            {
                ResourceCtr.DownLoad("EffectPrefabs/ef_ui_034", (UnityEngine.Object ob) =>
                {
                    // The download completes later, so the callback checks that this component
                    // still exists, that the hint is still wanted and that no effect was made yet,
                    // avoiding a second copy.
                    if (this != null && isShow && effect == null)
                    {
                        effect = GameObjectLoader.InstantiateLayer(ob as GameObject, transform);
                    }
                }, ResourceCtr.PRIORITY.NORMAL);
            }
            ShowHint(true);
        }
        else
        {
            isShow = false;
            if (effect != null)
            {
                UnityEngine.Object.DestroyObject(effect);
            }
            ShowHint(false);
        }
    }

    void ShowHint(bool show)
    {
        if (hint == null)
        {
            return;
        }
        hint.SetActive(show);
    }
}
