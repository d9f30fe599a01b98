/*
 * Moves the player's model around an instance map. MoveTo snaps the clicked point, finds a path
 * through the rooms and hands the waypoints to the parent ModelMoveCtr. The eventStop handler set
 * up in Start then decides on arrival whether to leave the instance through the exit or to start a
 * pending fight in the destination room. StartFight saves the model's position, plays the attack
 * animations and enters the room. EndFight runs after returning from the Combat scene: it restores
 * that position, plays the monster's death and walks to the room's exit point. The static instance
 * is the shared entry point, and canMoveTime with CheckMove throttles input.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using Logic;

/// <summary>
/// 副本中的人员移动控制器
/// </summary>
public class TaskInstanceUserMoveController : MonoBehaviour
{
    /// <summary>
    /// Set at the end of Start's scheduled callback; the static methods return early or fail while
    /// it is null.
    /// </summary>
    public static TaskInstanceUserMoveController instance = null;
    /// <summary>
    /// Raised on arriving at any destination that is not the exit, whether or not a fight was
    /// requested.
    /// </summary>
    public static event OnMoveFinishHandler OnMoveFinishEvent;
    /// <summary>
    /// The point of the latest move; ShowEffect compares against it to stop waiting once a newer
    /// move replaces it.
    /// </summary>
    private Vector3 dst = Vector3.zero;
    /// <summary>
    /// The room of the current move, checked on arrival for an unfought battle.
    /// </summary>
    private int dstRno;
    private List<Vector3> path = new List<Vector3>();
    /// <summary>
    /// The room whose fight was last requested; StartFight uses it to find the monster model.
    /// </summary>
    private int mDstRno;
    /// <summary>
    /// True while the current move targets the first arrest point of an exit room, which makes
    /// arrival leave the instance.
    /// </summary>
    private bool isMove2Exit = false;
    public delegate void OnMoveFinishHandler();

    // 主要用于移动特效显示
    static GameObject moveEffectPrefab = null;
    // 禁止移动时间
    static float canMoveTime = 0;

    void Start()
    {
        Scheduler.Call(delegate
            {
                ResourceCtr.DownLoad("EffectPrefabs/ef_instance_move", delegate(UnityEngine.Object ob)
                {
                    moveEffectPrefab = ob as GameObject;
                });
            
                // 监听模型停止移动的事件，进入战斗或者继续移动
                transform.parent.GetComponent<ModelMoveCtr>().eventStop += delegate(LogicPos pt)
                {
				    // Unity's overloaded equality makes a destroyed component compare equal to
				    // null, so a stop event arriving after destruction is ignored.
				    if (this == null)
				    {
					    return;
				    }

                    // 移动到出口
                    if (isMove2Exit)
                    {
                        // The instance is left only when NewBie.Step exceeds 2000; the exit flag
                        // is cleared either way.
                        if (NewBie.Step > 2000)
                        {
                            // world_map is set to Global before the leave command unless it
                            // currently holds the PVP index.
                            if (Logic.ME.dbase.Query("world_map", 0) != (int)ServerMapIndex.PVP)
                                Logic.ME.dbase.Set("world_map", (int)ServerMapIndex.Global);
                            
                            Logic.Operation.CmdLeaveInstance.Go();
                        }

                        isMove2Exit = false;
                    }
                    else // 战斗
                    {
                        // 如果中间越过了未开战的战斗，立即开始战斗
                        if (TaskInstanceM.GetVisibleData(dstRno) != null &&
                            TaskInstanceM.GetVisibleData(dstRno).Query("fighted", 0) == 0)
                        {
                            // Recording the room here lets StartFight find this room's monster
                            // later.
                            mDstRno = dstRno;
                            Logic.Operation.CmdTaskInstanceFight.Go(dstRno);
                        }

                        if (OnMoveFinishEvent != null)
                        {
                            OnMoveFinishEvent();
                        }
                    }
                };
            
                CombatM.eventAction += OnCombat;

                instance = this;
            }
        );
    }

    void OnDestroy()
    {
        CombatM.eventAction -= OnCombat;
    }

    // 禁止点击副本地图一段时间
    public static void DenyMove(float time)
    {
        // Stores an absolute time, so DenyMove(3) at Time.time 10 rejects ordinary moves until 13.
        canMoveTime = Time.time + time;
    }

    // 检测是否可以响应副本地图移动操作
    public static bool CheckMove(bool bCombat)
    {
        if (instance == null)
        {
            return false;
        }

        // bCombat skips the two time checks below, but never the combat status check or the
        // missing-instance check.
        if (ME.user.status.CheckStatus("COMBAT"))
        {
            return false;
        }

        // Ordinary moves are also refused within one second of InstanceMap.time.
        if (Time.time - InstanceMap.time < 1f && !bCombat)
        {
            return false;
        }

        if (!bCombat && Time.time < canMoveTime)
        {
            return false;
        }

        return true;
    }

    public static bool StartFight()
    {
        // Any exception while starting the fight makes the method return false.
        try
        {
            if (!Logic.TaskInstanceM.IsInTaskInstance())
            {
                return false;
            }

            if (instance == null)
            {
                return false;
            }

            TaskInstanceRoom room = TaskInstanceMap.FindRoom(instance.mDstRno);
            if (room == null || room.monsterNpc == null)
            {
                return false;
            }

            GameObject monster = room.monsterNpc;

            // Walking stops before the position is saved, so EndFight restores the exact spot
            // where the model halted.
            instance.CancelWalk();

            GameObject userOb = CharModel.FindModel(Logic.ME.GetRid());
            Transform userRoot = userOb.transform.parent;

            // Saves the room, the root's position and the model's rotation; EndFight reads them
            // back with GetModelPos.
            Logic.ME.SetModelPos(room.rno, userRoot.position, userRoot.GetComponentInChildren<CharModel>().transform.localEulerAngles);

            Coroutine.DispatchService
            (
                instance._StartFight(monster),
                instance.gameObject
            );

            return true;
        }
        catch
        {
            return false;
        }
    }

    public static void EndFight()
    {
        // Runs only when the previous scene was Combat and the player is still in an instance.
        if (instance == null || SceneM.PreScene != "Combat" || !TaskInstanceM.IsInTaskInstance())
        {
            return;
        }

        // 获取之前的位置
        int rno = 0;
        Vector3 pos = Vector3.zero;
        Vector3 localEulerAngles = Vector3.zero;
        if (!ME.GetModelPos(ref rno, ref pos, ref localEulerAngles))
        {
            return;
        }

        TaskInstanceRoom room = TaskInstanceMap.FindRoom(rno);
        if (room == null)
        {
            Debug.LogWarning("副本房间不存在，无法播放胜利动画:" + rno);
            return;
        }

        // 挑战结界无死亡动画
        if (rno == 710020)
        {
            return;
        }

        // 设置玩家形象位置
        GameObject userOb = CharModel.FindModel(Logic.ME.GetRid());
        // The position goes to the parent root and the rotation to the model, mirroring how
        // StartFight saved them.
        userOb.transform.parent.position = pos;
        userOb.transform.localEulerAngles = localEulerAngles;

        // Room -1 with zero vectors resets the saved position after it has been applied.
        ME.SetModelPos(-1, Vector3.zero, Vector3.zero);

        Coroutine.DispatchService
        (
            instance._EndFight(rno),
            instance.gameObject
        );

        return;
    }

    public static void MoveTo(int rno, Vector3 pos, bool bCombat)
    {
        if (!CheckMove(bCombat))
        {
            return;
        }
        
        // 如果在区域外
        pos = TaskInstanceAnchorPoint.GetNearestPoint(pos, TaskInstanceArrestPoint.GetPoints(rno));
        // 模型所在的房间
        int modelRno = TaskInstanceMap.GetModelRno();
        
        // 如果模型所在的房间有未战的战斗，立即开始战斗
        if (TaskInstanceM.GetVisibleData(modelRno) != null &&
            TaskInstanceM.GetVisibleData(modelRno).Query("fighted", 0) == 0)
        {
            // An unfought battle in the model's own room takes priority over the click, and dst
            // becomes the model's current position.
            instance.dst = CharModel.FindModel(Logic.ME.GetRid()).transform.position;
            instance.dstRno = modelRno;
            instance.mDstRno = instance.dstRno;
            Logic.Operation.CmdTaskInstanceFight.Go(modelRno);
            
            return;
        }
        
        List<int> path = new List<int>();
        if (modelRno != rno)
        {
            // A null room path means the target room can't be reached, so the move is dropped.
            path = TaskInstancePathing.FindPath(modelRno, rno);
            if (path == null)
            {
                return;
            }
        }
        else
        {
            // 如果点击了当前房间的战斗
            if (TaskInstanceM.GetVisibleData(rno) != null &&
                TaskInstanceM.GetVisibleData(rno).Query("fighted", 0) == 0)
            {
                Logic.Operation.CmdTaskInstanceFight.Go(rno);
                return;
            }
            path.Add(rno);
        }
        
        Dictionary<Vector3, int> anchors;
        // Turns the room list and the target point into waypoints, and also returns the anchor map
        // that ModelMoveCtr receives.
        List<Vector3> point = TaskInstancePathing.FindPath(path, pos, modelRno, out anchors);
        // 记录去出口的移动
        instance.isMove2Exit = TaskInstanceMap.FindRoom(rno).isExist && TaskInstanceArrestPoint.GetPoints(rno)[0] == pos;
        // pos was already snapped by GetNearestPoint to the room's points, so it can equal the
        // first arrest point exactly when setting the exit flag above.
        instance.dst = pos;
        instance.dstRno = rno;
        instance.transform.parent.GetComponent<ModelMoveCtr>().InstanceMove(point, pos, anchors);
        // 显示移动效果
        if (instance.gameObject.activeInHierarchy)
        {
            // The effect coroutine runs on this object, so it is started only while the object is
            // active in the hierarchy.
            Coroutine.DispatchService(instance.ShowEffect(pos), instance.gameObject);
        }
    }

    // 取消行走
    public void CancelWalk()
    {
        if (path != null)
        {
            path.Clear();
        }

        transform.parent.GetComponent<ModelMoveCtr>().StopMove();

        // Clearing the flag stops the next eventStop from leaving the instance after a cancelled
        // walk.
        if (isMove2Exit)
        {
            isMove2Exit = false;
        }
    }
    
    System.Collections.IEnumerator ShowEffect(Vector3 pos)
    {
        if (moveEffectPrefab == null)
        {
            yield break;
        }

        GameObject instanceMoveEffect = UnityEngine.Object.Instantiate(moveEffectPrefab, pos, transform.rotation) as GameObject;
        instanceMoveEffect.transform.localEulerAngles = new Vector3(30, 0, 0);
        instanceMoveEffect.transform.localScale = new Vector3(0.267f, 0.267f, 0.267f);

        float now = Time.time;
        // The marker stays while the model keeps moving toward this same point, and the total
        // display is padded to at least one second: if arrival comes after 0.4 s, it waits another
        // 600 ms.
        while (transform.parent.GetComponent<ModelMoveCtr>().isMoving && pos == dst)
        {
            yield return null;
        }

        if (Time.time - now < 1f)
        {
            yield return new WaitForMSeconds(1000 * (1f - Time.time + now));
        }

        if (instanceMoveEffect != null)
        {
            Destroy(instanceMoveEffect);
        }
    }

    /// 开始战斗 ///
    System.Collections.IEnumerator _StartFight(GameObject monster)
    {
        // The finally block resets canMoveTime and calls DoEnterRoom even when the wait loop
        // breaks or an exception escapes.
        try
        {
            GameObject userOb = CharModel.FindModel(Logic.ME.GetRid());
            if (InstanceExclamation.singleton != null)
            {
                InstanceExclamation.singleton.Show(monster);
            }

            // 播放进入战斗动画
            StateSwitchCtr ss = userOb.GetComponent<StateSwitchCtr>();
            ss.ChangeState("attack");

            AnimationPlay ani1 = userOb.GetComponent<AnimationPlay>();
            AnimationPlay ani2 = monster.GetComponentInChildren<AnimationPlay>();

            // 播放
            if (ani2.Exist("map_attack"))
            {
                ani2.Play("map_attack", 0.0f);
            }

            // 等待动画播放完成
            while (ani1.IsPlayingAni("map_attack") || ani2.IsPlayingAni("map_attack") || !InstanceExclamation.singleton.isFinished)
            {
                yield return null;
                // If either animation component is destroyed, the loop ends and the finally block
                // still enters the room.
                if (ani1 == null || ani2 == null)
                {
                    break;
                }
            }
        }
        finally
        {
            canMoveTime = 0f;
            Client.MsgCB.DoEnterRoom();
        }
    }

    // 战斗结束
    System.Collections.IEnumerator _EndFight(int rno)
    {
        Dbase npc = TaskInstanceM.GetVisibleData(rno);
        // A room whose NPC is still marked unfought gets no death animation and no walk to the
        // exit.
        if (npc != null && npc.Query("fighted", 0) == 0)
        {
            yield break;
        }
        
        // Ordinary clicks are blocked for 3 seconds; the final MoveTo passes bCombat as true, so
        // it bypasses this window.
        DenyMove(3f);

        // 播放怪物死亡动画
        if (npc != null)
        {
            // 加载模型
            GameObject monster = null;

            string modelName = ModelM.GetModelByClassID(npc.Query("class_id", 0));
            // The model arrives through a callback, so monster is set later and the loop below
            // waits up to 30 seconds for it.
            PhoneTool.LoadModel(modelName, delegate(UnityEngine.Object prefab)
            {
                if (this == null || GameObject.Find("模型/怪物模型") == null)
                {
                    return;
                }
                monster = NpcGO.Create(npc, GameObject.Find("模型/怪物模型").transform, prefab as GameObject, -1).gameObject;
                ModelM.SetGameObjectLayer(monster, LayerMask.NameToLayer("Player"));
                Destroy(monster.GetComponent<InstanceNpcEnterAni>());
            });

            try
            {
                // 等待上一个模型删除，新的模型出场
                yield return new WaitForMSeconds(100);

                float now = Time.time;
                while ((SceneM.IsLoading || monster == null) && Time.time - now < 30)
                {
                    yield return null;
                }

                yield return null;

                // 播放死亡动画
                if (monster != null)
                {
                    AnimationPlay ani = monster.GetComponent<AnimationPlay>();
                    if (ani.Play("die", 0f))
                    {
                        now = Time.time;
                        // The die animation is waited on for at most 2.5 seconds.
                        while (ani.IsPlayingAni("die") && Time.time - now < 2.5f)
                        {
                            yield return null;
                        }
                    }
                }
            }
            finally
            {
                // 删除怪物
                if (monster != null)
                {
                    // The parent of the monster created by NpcGO.Create is destroyed, which
                    // removes its whole hierarchy.
                    Destroy(monster.transform.parent.gameObject);
                }
            }
        }

        // 移动到房间的出口点
        if (TaskInstanceArrestPoint.GetPoints(rno) != null)
        {
            // Walks to the room's first arrest point; in an exit room this sets isMove2Exit, so
            // arrival leaves the instance.
            MoveTo(rno, TaskInstanceArrestPoint.GetPoints(rno)[0], true);
        }
    }

    private void OnCombat(string action, object para)
    {
        // Only the combat "start" action cancels walking, and only while this component still
        // exists.
        if (action != "start" || this == null)
        {
            return;
        }

        CancelWalk();
    }
}
