/*
 * Keeps a character's animation in step with a string state: stand, moving, stand_random, attack
 * or die. ChangeState maps the state to an animation from the model table or a fixed name and
 * plays it through AnimationPlay, falling back to stand when none is available. Update counts idle
 * time so that 10 seconds of standing triggers one random idle. Status updates return a dead
 * character to stand with a revive effect once TELEPORT clears.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System;
using Module.Log;

/// <summary>
/// 人物对象状态转换器
/// </summary>
public class StateSwitchCtr : MonoBehaviour
{
    private string _state = string.Empty;
    /// <summary>
    /// Seconds left before the next random idle; reset to 10 whenever standing starts or a random
    /// idle ends.
    /// </summary>
    private float standTime = 10f;
    /// <summary>
    /// Shared by all instances and loaded in Start. A revive that happens before the load finishes
    /// plays no effect.
    /// </summary>
    private static GameObject reviveEffect;

    public string state
    {
        get { return _state; }
    }

    /// <summary>
    /// 外部调用修改人物状态
    /// </summary>
    /// <param name="state">状态值字符串</param>
    public void ChangeState(string state)
    {
        // The state is stored before any component check, so state reports the new value even when
        // nothing can play.
        if (_state == state)
        {
            return;
        }
        _state = state;
        string aniName = string.Empty;

        Animation ani = GetComponent<Animation>();
        if (ani == null)
        {
            return;
        }

        CharModel charmodel = GetComponent<CharModel>();
        if (charmodel == null)
        {
            return;
        }
        IRow model = ModelM.GetModelInfo(charmodel.modelID);
        if (model == null)
        {
            return;
        }


        switch (state)
        {
            case "stand":
                {
                    standTime = 10f;
                    aniName = model.Query<string>("stand");
                }
                break;
            case "moving":
                {
                    aniName = model.Query<string>("walk");
                }
                break;
            case "stand_random":
                {
                    aniName = model.Query<string>("stand_random_action");
                }
                break;
            case "attack":
                {
                    aniName = "map_attack";
                }
                break;
            case "die":
                {
                    aniName = "die";
                }
                break;
        }
        // Unknown states leave aniName empty and fall back to stand. If stand itself has no
        // animation, the nested ChangeState("stand") stops at the equality check, so the recursion
        // ends.
        if (string.IsNullOrEmpty(aniName))
        {
            ChangeState("stand");
            standTime = 10f;
            return;
        }
        AnimationPlay animPlay = GetComponent<AnimationPlay>();
        if (animPlay == null)
        {
            return;
        }
        if (!animPlay.Exist(aniName))
        {
            if (state != "stand")
                ChangeState("stand");
            standTime = 10f;
            return;
        }
        animPlay.Play(aniName, 0.1f, 1f);
        // Only the random idle schedules its own return to stand; other states play until the
        // state is changed.
        if (state == "stand_random")
            Coroutine.DispatchService(WaitAniEnd(aniName), gameObject, null);
    }

    void Start()
    {
        Scheduler.Call(() =>
        {
            Logic.StatusM.eventStatusUpdated += StatusUpdate;
            UserGO userGO = GetComponent<UserGO>();
            if (null == userGO)
                return;
            ChangeState("stand");
            // A character that already has TELEPORT status when it starts begins in die.
            if (Logic.Rid.FindObjectByRid(userGO.rid) != null)
            {
                if (Logic.Rid.FindObjectByRid(userGO.rid).status.CheckStatus("TELEPORT"))
                    ChangeState("die");
            }
            if (reviveEffect == null)
            {
                ResourceCtr.DownLoad("EffectPrefabs/ef_common_003", delegate(UnityEngine.Object ob)
                {
                    reviveEffect = ob as GameObject;
                }, null, ResourceCtr.PRIORITY.NORMAL, true, 0);
            }
        });
    }

    IEnumerator PlayRevive()
    {
        if (reviveEffect == null) {
            yield break;
        }

        GameObject effect = GameObjectLoader.InstantiateLayer(reviveEffect, transform);
        Animation animation = effect.GetComponent<Animation>();
        if (animation == null) {
            yield break;
        }

        animation.Play();

        while (animation.isPlaying) {
            yield return null;
        }

        GameObject.Destroy(effect);
    }

    void OnDestroy()
    {
        Logic.StatusM.eventStatusUpdated -= StatusUpdate;
    }

    void StatusUpdate(Logic.Property who)
    {
        UserGO userGO = GetComponent<UserGO>();
        if (null == userGO)
            return;
        if (userGO.rid != who.GetRid())
            return;
        // A revive happens only from die, once TELEPORT is gone. The effect starts before the
        // switch to stand.
        if (state == "die" && !who.status.CheckStatus("TELEPORT"))
        {
            Coroutine.DispatchService(PlayRevive(), gameObject, null);
            ChangeState("stand");
        }
    }

    // 动画播放完成后切换到stand状态
    IEnumerator WaitAniEnd(string aniName) {
        AnimationPlay ap = GetComponent<AnimationPlay>();
        // Waits the clip length minus 50 ms, converted to milliseconds; e.g. a 1.2 s clip waits
        // 1150. If the state is already stand by then, ChangeState does nothing.
        yield return new WaitForMSeconds((ap.GetAniLen(aniName) - 0.05f) * 1000f);
        ChangeState("stand");
        standTime = 10f;
    }

    void Update()
    {
        Scheduler.Call(() =>
        {
            UpdateAction();
        });
    }

    private void UpdateAction()
    {
        if (state == string.Empty)
        {
            ChangeState("stand");
            standTime = 10f;
            return;
        }
        if (state == "stand" && Change2StandRandom())
        {
            ChangeState("stand_random");
            return;
        }
        // The second way out of a random idle is the Animation component no longer playing.
        if (state == "stand_random" && !GetComponent<Animation>().isPlaying)
        {
            ChangeState("stand");
            standTime = 10f;
            return;
        }
    }

    private bool Change2StandRandom()
    {
        // Counts down by frame time. After 10 seconds it returns true once and restarts the
        // countdown.
        standTime -= Time.deltaTime;
        if (standTime < 0)
        {
            standTime = 10f;
            return true;
        }
        return false;
    }
}
