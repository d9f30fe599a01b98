/*
 * Shows or hides the arena button and its reminder according to player level and arena state.
 * Awake finds the child named "Hint" and runs LevelUp, then re-runs it whenever the user's level
 * field changes. Below level 20 the whole button is hidden; otherwise CheckArena decides about the
 * reminder and effect. Update also re-runs CheckArena on a frame where server time equals
 * GetTodayTime(20).
 */
using UnityEngine;

using Logic;

public class ArenaBtnHint : MonoBehaviour 
{
    public GameObject effect;
    private GameObject hint;
    public static bool isShow = false;

    void Awake()
    {
        Scheduler.Call(delegate
        {
            ME.user.dbase.RegisterTriggerField(gameObject.GetInstanceID().ToString(), new string[] { "level" },
              new Task(new Task.taskFunc(delegate
            {
                LevelUp();
            })));

            hint = U3DUtil.FindChild(gameObject, "Hint");
            LevelUp();
        });
    }

    void Update()
    {
        Scheduler.Call(delegate
        {
            if (Communicate.ServerTime == GameUtil.GetTodayTime(20))
            {
                CheckArena();
            }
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

    void LevelUp()
    {
        if (ME.user.QueryAttrib("level") < 20)
        {
            gameObject.SetActive(false);
            return;
        }
        gameObject.SetActive(true);

        CheckArena();
    }

    void CheckArena()
    {
        int remainTimes = ArenaM.GetRemainTimes();

        // 增加天梯奖励判断
        if (remainTimes > 17 || !ArenaM.IsGetAllBonus() || !ArenaM.IsGetArenaLadderReward() || 
            (ME.user.Query<int>("chop/best_backup") > 0 && !ArenaM.IsGetArenaChopReward()))
        {
            isShow = true;

            if (EffectM.showEffect)
            {
                ResourceCtr.DownLoad("EffectPrefabs/ef_ui_034", delegate(Object ob)
                {
                    // The download completes later, so the callback re-checks that this component
                    // still exists, that the reminder is still wanted, and that no effect has been
                    // created meanwhile.
                    if (this != null && isShow && effect == null)
                    {
                        effect = GameObjectLoader.InstantiateLayer(ob as GameObject, transform);
                    }
                });
            }

            ShowHint(true);
            return;
        }

        // Clears the shared flag and destroys any existing effect, so the next positive check can
        // download it again.
        isShow = false;
        if (effect != null)
        {
            DestroyObject(effect);
        }
        ShowHint(false);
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
