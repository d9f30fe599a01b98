/*
 * Runs the tutorial stage covering steps 1500–1599 with the same structure as the 1400 stage.
 * Start filters by step range and checkpoints, then dispatches _Play, Step1510 or Step1600. _Play
 * runs the town sequence and dialogue, animates a newly unlocked button into place through
 * ShowNewFunc, and chains into Step1510. Step1510 guides the player through the reputation panel
 * and chains into Step1600, which guides the world-map instance selection and finally records
 * 1600. Steps are saved through CmdNewbieChangeState.Go, and every wait is a per-frame poll.
 */
using System;
using System.Collections;
using UnityEngine;
using Logic;
using Logic.LPC;
using static Logic.Operation;

public class NewbieStep1500 : MonoBehaviour
{
    public NewbieStep1500()
    { }

    /// <summary>
    /// Cached copy of NewBie.Step, refreshed in Start, in _Play, and in the loops waiting for a
    /// requested step.
    /// </summary>
    private int step = 0;

    private void Start()
    {
        Scheduler.Call(delegate()
        {
            step = NewBie.Step;

            // Keeps steps 1000–1599. Steps below 1500 also pass; for example, 1450 clears this
            // check and, with both checkpoints satisfied, falls through to Step1600.
            if( 1000 > step || 1600 <= step )
            {
                DestroyObject(this);
                return;
            }

            var check_points = InstanceM.CheckPoints;
            var check_point = L.NewbieStep1500_1;
            // The stage's prerequisite checkpoint must exist and equal 1, or the component removes
            // itself without touching the step.
            if( !check_points.ContainsKey(check_point) || check_points[check_point] != 1 )
            {
                DestroyObject(this);
                return;
            }

            check_point = L.NewbieStep1500_2;
            // If the closing checkpoint is already 1, the step jumps to 1600, which is outside the
            // range Start accepts.
            if( check_points.ContainsKey(check_point) && check_points[check_point] == 1 )
            {
                CmdNewbieChangeState.Go(1600);
                DestroyObject(this);
                return;
            }

            // 1500 and 1501 run the full sequence, and 1510 and 1511 resume at the reputation
            // guidance. Every other accepted step, including 1512, goes to Step1600.
            if( 1500 == step || 1501 == step )
            {
                Coroutine.DispatchService(_Play(), this.gameObject, null, string.Empty);
            }
            else if( 1510 == step || 1511 == step )
            {
                Coroutine.DispatchService(Step1510(), this.gameObject, null, string.Empty);
            }
            else
            {
                Coroutine.DispatchService(Step1600(), this.gameObject, null, string.Empty);
            }
        });
    }

    private IEnumerator _Play()
    {
        // Start already routed only 1500 or 1501 here, so this loop exits at once unless the step
        // changed in between.
        while( 1500 != NewBie.Step && 1501 != NewBie.Step )
        {
            yield return null;
        }

        // Waits until both the scene name matches and the player's character model exists.
        while( SceneM.CurrScene != "Pathing" || CharModel.FindModel(Logic.ME.GetRid()) == null )
        {
            yield return null;
        }

        NewbieModelPanel.ShowModel(true);
        // Added only when absent, so replaying _Play does not stack a second NewbieBackTown.
        if( null == this.gameObject.GetComponent<NewbieBackTown>() )
        {
            this.gameObject.AddComponent<NewbieBackTown>();
        }

        Coroutine.DispatchService(NewbieBackTown.instance._UserBackTown(), this.gameObject, null, string.Empty);
        // Each IsPlaying loop finishes one NewbieBackTown coroutine before the next starts.
        while( NewbieBackTown.instance.IsPlaying )
        {
            yield return null;
        }

        Coroutine.DispatchService(NewbieBackTown.instance._UserGoBack(), this.gameObject, null, string.Empty);
        while( NewbieBackTown.instance.IsPlaying )
        {
            yield return null;
        }
        NewbieModelPanel.ShowModel(false);

        step = NewBie.Step;
        // 1501 is recorded just before the dialogue, and Start routes it back to _Play, so a
        // restart replays everything.
        CmdNewbieChangeState.Go(1501);
        var menu = this.gameObject.AddComponent<NewbieStart_Menu>();
        menu.Play(new LPCValue[] {
            NewbieStart_Menu.CreateMenu(
                string.Format(L.NewbieStep1500_3, PlayerStyle.DescCN(ME.user.Query<int>("style")), "[e4751b]"),
                "", 31004, L.NewbieStep1500_4),
            NewbieStart_Menu.CreateMenu(NewBie.ReputationTalk1(), "", 0, ME.user.GetName()),
            NewbieStart_Menu.CreateMenu(string.Format(L.NewbieStep1500_5, "[e4751b]"), "", 31004, L.NewbieStep1500_6),
            NewbieStart_Menu.CreateMenu(NewBie.ReputationTalk2(), "", 0, ME.user.GetName()),
            NewbieStart_Menu.CreateMenu(string.Format(L.NewbieStep1500_7, "[e4751b]"), "", 31004, L.NewbieStep1500_8)
        });
        while( menu.IsPlaying )
        {
            yield return null;
        }

        NewbieModelPanel.ShowModel(true);
        CmdNewbieChangeState.Go(1510);
        // The model panel stays shown until NewBie.Step actually reports 1510.
        while( 1510 != (step = NewBie.Step) )
        {
            yield return null;
        }
        NewbieModelPanel.ShowModel(false);

        GameObject go = GameObject.Find("/新界面/主界面");
        // Here Find is retried after the yield, and the loop checks only that the object exists.
        while( null == go )
        {
            yield return null;
            go = GameObject.Find("/新界面/主界面");
        }

        NewbieModelPanel.ShowModel(true);
        // FindChildDeep searches below the found object for the named child; a null result makes
        // ShowNewFunc do nothing.
        go = U3DUtil.FindChildDeep(go, "声望按钮");
        // Started with Unity's StartCoroutine rather than Coroutine.DispatchService, so _Play
        // resumes only after the animation ends.
        yield return StartCoroutine(ShowNewFunc(go));
        NewbieModelPanel.ShowModel(false);
        NewbieModelPanel.ShowModel(true);
        yield return new WaitForMSeconds(2000);
        NewbieModelPanel.ShowModel(false);

        Coroutine.DispatchService(Step1510(), this.gameObject, null, string.Empty);
    }

    /// <summary>
    /// Moves the given button from a fixed local position back to where its layout placed it,
    /// disabling its collider during the move. A null button is skipped.
    /// </summary>
    private IEnumerator ShowNewFunc(GameObject newFuncBtn)
    {
        if( null != newFuncBtn )
        {
            MainMenu.Reset(true);

            newFuncBtn.AddComponent<UIPanel>();
            var menuItem = newFuncBtn.GetComponent<BoxCollider>();
            if( null != menuItem )
            {
                menuItem.enabled = false;
            }
            newFuncBtn.SetActive(true);
            // The layout position is saved first as the target, then the button is moved to (-480,
            // 320, 0) as the start point.
            Vector3 destPos = newFuncBtn.transform.localPosition;
            newFuncBtn.transform.localPosition = new Vector3(-480.0f, 320.0f, 0.0f);

            EffectHintTool.Get(newFuncBtn).Play();
            // A 1 s delay plus a 1 s move means the tween ends about 2 s after starting, which
            // matches tweenEndTime below.
            iTween.MoveTo(newFuncBtn, iTween.Hash(
                "position", destPos,
                "islocal", true,
                "easeType", iTween.EaseType.easeOutQuad,
                "time", 1.0f,
                "delay", 1.0f));
            float tweenEndTime = Time.time + 2.0f;
            // Exits when the button reaches its target or after 2 s, whichever comes first; the
            // position is then snapped to destPos, so a cut-short tween still ends in place.
            while( Time.time < tweenEndTime && newFuncBtn.transform.localPosition != destPos )
            {
                yield return null;
            }
            newFuncBtn.transform.localPosition = destPos;
            // The collider comes back only after the move, so clicks during the animation are not
            // taken.
            if( null != menuItem )
            {
                menuItem.enabled = true;
            }
        }
    }

    /// <summary>
    /// Arrows the reputation button, then confirm button "1" of the reputation info panel, whose
    /// click records 1520. It then records 1512 and arrows button "0", whose click starts Step1600.
    /// </summary>
    private IEnumerator Step1510()
    {
        NewbieModelPanel.ShowModel(true);
        yield return new WaitForMSeconds(1000.0f);
        NewbieModelPanel.ShowModel(false);

        GameObject go = GameObject.Find("/新界面/主界面/Panel/DownButtons/声望");
        while( null == go || !go.activeInHierarchy )
        {
            go = GameObject.Find("/新界面/主界面/Panel/DownButtons/声望");
            yield return null;
        }

        NewbieArrow.SetNewArrow(go, new Vector3(-225.0f, -10.0f, -100.0f), false);
        go = GameObject.Find("/新界面/全屏界面挂载点/Reputation(Clone)/InfoPanel(Clone)/Panel/按钮(右->左)/1");
        while( null == go || !go.activeInHierarchy )
        {
            go = GameObject.Find("/新界面/全屏界面挂载点/Reputation(Clone)/InfoPanel(Clone)/Panel/按钮(右->左)/1");
            yield return null;
        }

        // This callback is the only place that requests 1520. 1511 is recorded after the arrow is
        // placed, and Start routes 1511 back here.
        NewbieArrow.SetNewArrow(go, new Vector3(-105.0f, 0.0f, -100.0f),
            false, delegate(GameObject sender)
            {
                CmdNewbieChangeState.Go(1520);
            });

        CmdNewbieChangeState.Go(1511);

        while( 1520 != (step = NewBie.Step) )
        {
            yield return null;
        }

        // 1512 falls to Start's final branch, so a restart from here goes to Step1600.
        CmdNewbieChangeState.Go(1512);

        NewbieModelPanel.ShowModel(true);
        yield return new WaitForMSeconds(1500.0f);
        NewbieModelPanel.ShowModel(false);
        go = GameObject.Find("/新界面/全屏界面挂载点/Reputation(Clone)/InfoPanel(Clone)/Panel/按钮(右->左)/0");
        // The loop also ends if ReputationUI.singleton becomes null, meaning the panel has closed.
        while( (null == go || !go.activeInHierarchy) && null != ReputationUI.singleton )
        {
            go = GameObject.Find("/新界面/全屏界面挂载点/Reputation(Clone)/InfoPanel(Clone)/Panel/按钮(右->左)/0");
            yield return null;
        }

        // If the panel has closed, Step1600 starts at once; otherwise it starts on the button
        // click.
        if( null == ReputationUI.singleton )
        {
            Coroutine.DispatchService(Step1600(), this.gameObject, null, string.Empty);
        }
        else
        {
            NewbieArrow.SetNewArrow(go, new Vector3(-105.0f, 0.0f, -100.0f),
                false, delegate(GameObject sender)
                {
                    Coroutine.DispatchService(Step1600(), this.gameObject, null, string.Empty);
                });
        }
    }

    /// <summary>
    /// Mirrors Step1500 of the previous stage one entry later: it highlights instance entry 3, then
    /// selects entry 4, and its final click records 1600.
    /// </summary>
    private IEnumerator Step1600()
    {
        NewbieModelPanel.ShowModel(true);
        yield return new WaitForMSeconds(500.0f);
        NewbieModelPanel.ShowModel(false);

        var menu = this.gameObject.AddComponent<NewbieStart_Menu>();
        menu.Play(new LPCValue[] {
            NewbieStart_Menu.CreateMenu(
                string.Format(L.NewbieStep1500_17, PlayerStyle.DescCN(ME.user.Query<int>("style")), "[e4751b]"),
                "", 31004, L.NewbieStep1500_18)
        });
        while( menu.IsPlaying )
        {
            yield return null;
        }

        GameObject go = GameObject.Find("/新界面/主界面/Panel/WorldMap/世界地图");
        while( null == go || !go.activeInHierarchy )
        {
            go = GameObject.Find("/新界面/主界面/Panel/WorldMap/世界地图");
            yield return null;
        }

        NewbieArrow.SetNewArrow(go, new Vector3(45.0f, -30.0f, -100.0f), false);
        // Set before waiting for InstancePanel2.instance to appear.
        InstancePanel2.lastIndex = 3;
        while( null == InstancePanel2.instance )
        {
            yield return null;
        }

        NewbieModelPanel.ShowModel(true);
        yield return new WaitForMSeconds(300.0f);
        NewbieModelPanel.ShowModel(false);
        GameObject instance = GameObject.Find("/新界面/全屏界面挂载点/InstancePanel2(Clone)/Content/Panel/instances/3");
        while( null == instance || !instance.activeInHierarchy )
        {
            instance = GameObject.Find("/新界面/全屏界面挂载点/InstancePanel2(Clone)/Content/Panel/instances/3");
            yield return null;
        }

        Debug.Log("step == 1500 - 15");

        NewbieModel.ShowModel(instance);

        go = GameObject.Find("/新界面/全屏界面挂载点/InstancePanel2(Clone)/InfoPanel(Clone)/Panel/按钮(右->左)/2");
        // While button "2" exists, the arrow is re-added whenever the found object lacks one,
        // rechecked every 500 ms, until Find returns null.
        while( null != go )
        {
            if( null == go.GetComponent<NewbieArrow>() )
            {
                NewbieArrow.SetNewArrow(go, new Vector3(-105.0f, 0.0f, -100.0f), false);
            }

            yield return new WaitForMSeconds(500.0f);
            go = GameObject.Find("/新界面/全屏界面挂载点/InstancePanel2(Clone)/InfoPanel(Clone)/Panel/按钮(右->左)/2");
        }

        Debug.Log("step == 1500 - 16");

        NewbieModel.HideModel(instance);

        // If the instance panel has closed, Step1600 restarts from its dialogue.
        if( null == InstancePanel2.instance )
        {
            Coroutine.DispatchService(Step1600(), this.gameObject, null, string.Empty);
            yield break;
        }

        InstancePanel2.instance.Selected = 4;
        // One frame passes after selecting entry 4 before its object is looked up.
        yield return null;

        instance = GameObject.Find("/新界面/全屏界面挂载点/InstancePanel2(Clone)/Content/Panel/instances/4");
        if( null != instance )
        {
            NewbieModel.ShowModel(instance);
        }

        Debug.Log("step == 1500 - 17");

        go = GameObject.Find("/新界面/全屏界面挂载点/InstancePanel2(Clone)/InfoPanel(Clone)/Panel/按钮(右->左)/1");
        // Unlike the 500 ms polling in the 1400 stage, this loop checks every frame and only for
        // existence.
        while( null == go )
        {
            go = GameObject.Find("/新界面/全屏界面挂载点/InstancePanel2(Clone)/InfoPanel(Clone)/Panel/按钮(右->左)/1");
            yield return null;
        }

        Debug.Log("step == 1500 - 18");
        // The click hides the entry highlight and records 1600; from then on, Start removes this
        // component at once because 1600 is outside its range.
        NewbieArrow.SetNewArrow(go, new Vector3(-105.0f, 0.0f, -100.0f), false, delegate(GameObject sender)
        {
            if( null != instance )
            {
                NewbieModel.HideModel(instance);
            }
            CmdNewbieChangeState.Go(1600);
        });
    }
}
