/*
 * Runs the tutorial stage covering steps 1400–1499: it picks a resume point from the saved step
 * number, then guides the player through scripted dialogue and on-screen arrows. Start checks the
 * step range and two checkpoints, and then dispatches one of three coroutines. _Play chains into
 * Step1410, which chains into Step1500, so a resumed step joins the chain partway through.
 * Progress is saved by requesting sub-step numbers through CmdNewbieChangeState.Go. The coroutines
 * advance by polling NewBie.Step or the scene hierarchy once per frame.
 */
using System.Collections;
using UnityEngine;
using Logic;
using Logic.LPC;
using static Logic.Operation;

public class NewbieStep1400 : MonoBehaviour
{
    public NewbieStep1400()
    { }

    /// <summary>
    /// Cached copy of NewBie.Step, refreshed in Start and by the wait loops that poll for a
    /// requested step.
    /// </summary>
    private int step = 0;

    private void Start()
    {
        Scheduler.Call(delegate()
        {
            step = NewBie.Step;

            // Only steps 1000–1499 keep this component; for example, step 999 or step 1500 removes
            // it at once without any change to the step.
            if( 1000 > step || 1500 <= step )
            {
                DestroyObject(this);
                return;
            }

            var check_points = InstanceM.CheckPoints;
            var check_point = L.NewbieStep1400_1;
            // A missing key is treated like any value other than 1: the stage's prerequisite is
            // unmet, so the component removes itself.
            if( !check_points.ContainsKey(check_point) || check_points[check_point] != 1 )
            {
                DestroyObject(this);
                return;
            }

            check_point = L.NewbieStep1400_2;
            // If the stage's closing checkpoint is already 1, the step jumps straight to 1500 and
            // no guidance runs.
            if( check_points.ContainsKey(check_point) && check_points[check_point] == 1 )
            {
                CmdNewbieChangeState.Go(1500);
                DestroyObject(this);
                return;
            }

            // Routing: 1400 and 1401 run the full sequence, and 1410–1412 resume at the skill
            // guidance. Any other step in range, such as 1000 or 1413, goes to the map guidance in
            // Step1500.
            if( 1400 == step || 1401 == step )
            {
                Coroutine.DispatchService(_Play(), this.gameObject, null, string.Empty);
            }
            else if( 1410 == step || 1411 == step || 1412 == step )
            {
                Coroutine.DispatchService(Step1410(), this.gameObject, null, string.Empty);
            }
            else
            {
                Coroutine.DispatchService(Step1500(), this.gameObject, null, string.Empty);
            }
        });
    }

    /// <summary>
    /// Waits for the required scene and player model, records 1401, plays the town sequence and the
    /// dialogue, then records 1410 and chains into Step1410.
    /// </summary>
    private IEnumerator _Play()
    {
        // Both conditions must hold: the scene name must match and the player's character model
        // must exist, rechecked every frame.
        while( SceneM.CurrScene != "Pathing" || CharModel.FindModel(Logic.ME.GetRid()) == null )
        {
            yield return null;
        }

        // Start also routes 1401 here, so a restart after this point replays the whole of _Play.
        CmdNewbieChangeState.Go(1401);

        NewbieModelPanel.ShowModel(true);
        // The component is added only when absent, so a replay does not stack a second copy; the
        // code then goes through the static instance.
        if( null == this.gameObject.GetComponent<NewbieBackTown>() )
        {
            this.gameObject.AddComponent<NewbieBackTown>();
        }

        Coroutine.DispatchService(NewbieBackTown.instance._UserBackTown(), this.gameObject, null, string.Empty);
        // The two NewbieBackTown coroutines run in sequence; each IsPlaying loop keeps the next
        // one from starting while the previous is still running.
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

        // Five dialogue entries play in order. The 31004 entries use localized text formatted with
        // the player's style description, and the 0 entries use NewBie talk text under the
        // player's name.
        var menu = this.gameObject.AddComponent<NewbieStart_Menu>();
        menu.Play(new LPCValue[] {
            NewbieStart_Menu.CreateMenu(
                string.Format(L.NewbieStep1400_3, PlayerStyle.DescCN(ME.user.Query<int>("style")), "[e4751b]"),
                "", 31004, L.NewbieStep1400_4),
            NewbieStart_Menu.CreateMenu(NewBie.CityTalk7(), "", 0, ME.user.GetName()),
            NewbieStart_Menu.CreateMenu(
                string.Format(L.NewbieStep1400_5, PlayerStyle.DescCN(ME.user.Query<int>("style")), "[e4751b]"),
                "", 31004, L.NewbieStep1400_6),
            NewbieStart_Menu.CreateMenu(NewBie.CityTalk8(), "", 0, ME.user.GetName()),
            NewbieStart_Menu.CreateMenu(string.Format(L.NewbieStep1400_7, "[e4751b]"), "", 31004, L.NewbieStep1400_8)
        });
        while( menu.IsPlaying )
        {
            yield return null;
        }

        CmdNewbieChangeState.Go(1410);
        // Step1410 starts only after NewBie.Step actually reports 1410, not merely after it was
        // requested.
        while( 1410 != (step = NewBie.Step) )
        {
            yield return null;
        }

        NewbieModelPanel.ShowModel(true);
        yield return new WaitForMSeconds(1000.0f);
        NewbieModelPanel.ShowModel(false);

        Coroutine.DispatchService(Step1410(), this.gameObject, null, string.Empty);
    }

    private IEnumerator Step1410()
    {
        int skill_point = Logic.ME.user.QueryAttrib("skill_point");
        // Zero or negative skill points skip all of the skill guidance.
        if( skill_point <= 0 )
        {
            Coroutine.DispatchService(Step1500(), this.gameObject, null, string.Empty);
            yield break;
        }

        GameObject go = GameObject.Find("/新界面/RightMenu/Panel/技能");
        // Find is retried every frame until the object exists and is active in the hierarchy; an
        // inactive parent keeps this loop waiting.
        while( null == go || !go.activeInHierarchy )
        {
            go = GameObject.Find("/新界面/RightMenu/Panel/技能");
            yield return null;
        }

        yield return null;

        NewbieArrow.SetNewArrow(go, new Vector3(66.0f, -50.0f, -100.0f), false);
        Debug.Log("step == 1400 - 4");

        // The opening of the skill panel is detected only by SkillPanelController.singleton
        // becoming non-null.
        while( null == SkillPanelController.singleton )
        {
            yield return null;
        }

        yield return null;

        CmdNewbieChangeState.Go(1411);

        NewbieModelPanel.ShowModel(true);
        go = GameObject.Find("/新界面/全屏界面挂载点/SkillPanel(Clone)/Panel/Skills/BaseSkill/MainSkill");
        while( null == go || !go.activeInHierarchy )
        {
            go = GameObject.Find("/新界面/全屏界面挂载点/SkillPanel(Clone)/Panel/Skills/BaseSkill/MainSkill");
            yield return null;
        }

        Debug.Log("step == 1400 - 6");

        // Resetting the selection to -1 and clearing the selected icon lets the loop below detect
        // a new choice; otherwise an earlier selection would end that wait at once.
        SkillPanelController.singleton.selectSkillId = -1;
        SkillPanelController.singleton.DisabledButton();
        SkillIcon.selectedIcon = null;
        SkillIcon icon = go.GetComponent<SkillIcon>();
        if( null != icon )
        {
            icon.SetSelected(false);
        }

        NewbieArrow.SetNewArrow(go, new Vector3(395.0f, -39.0f, -100.0f), true);
        NewbieModelPanel.ShowModel(false);

        // Any skill id other than -1 counts as the player's pick.
        while( SkillPanelController.singleton.selectSkillId == -1 )
        {
            yield return null;
        }

        CmdNewbieChangeState.Go(1412);

        NewbieModelPanel.ShowModel(true);
        yield return new WaitForMSeconds(500.0f);
        NewbieModelPanel.ShowModel(false);
        go = GameObject.Find("/新界面/全屏界面挂载点/SkillPanel(Clone)/Panel/InfoPanel(Clone)/Panel/按钮(右->左)/1");
        while( null == go || !go.activeInHierarchy )
        {
            go = GameObject.Find("/新界面/全屏界面挂载点/SkillPanel(Clone)/Panel/InfoPanel(Clone)/Panel/按钮(右->左)/1");
            yield return null;
        }

        Debug.Log("step == 1400 - 8");
        // This arrow's click callback is the only place that requests 1420, and the loop below
        // waits until the step reports it.
        NewbieArrow.SetNewArrow(go, new Vector3(-105.0f, 0.0f, -100.0f),
            false, delegate(GameObject sender)
            {
                CmdNewbieChangeState.Go(1420);
            });

        Debug.Log("step == 1400 - 9");

        while( 1420 != (step = NewBie.Step) )
        {
            yield return null;
        }

        // 1413 is not in Start's 1410–1412 list, so a restart from here lands in Step1500.
        CmdNewbieChangeState.Go(1413);

        NewbieModelPanel.ShowModel(true);
        yield return new WaitForMSeconds(1000.0f);
        NewbieModelPanel.ShowModel(false);
        go = GameObject.Find("/新界面/全屏界面挂载点/SkillPanel(Clone)/Panel/InfoPanel(Clone)/Panel/按钮(右->左)/0");
        // The loop also ends if the skill panel closes (its singleton becomes null), so it does
        // not wait on a button of a closed panel.
        while( (null == go || !go.activeInHierarchy) && null != SkillPanelController.singleton )
        {
            go = GameObject.Find("/新界面/全屏界面挂载点/SkillPanel(Clone)/Panel/InfoPanel(Clone)/Panel/按钮(右->左)/0");
            yield return null;
        }

        // If the panel has closed, Step1500 starts at once; otherwise it starts only when the
        // arrowed button is clicked.
        if( null == SkillPanelController.singleton )
        {
            Coroutine.DispatchService(Step1500(), this.gameObject, null, string.Empty);
        }
        else
        {
            NewbieArrow.SetNewArrow(go, new Vector3(-105.0f, 0.0f, -100.0f),
                false, delegate(GameObject sender)
                {
                    Coroutine.DispatchService(Step1500(), this.gameObject, null, string.Empty);
                });
        }
    }

    /// <summary>
    /// Shows dialogue, then arrows the world map button. It highlights instance entry 2 until info
    /// button "2" disappears, selects entry 3, and arrows button "1", whose click records 1500.
    /// </summary>
    private IEnumerator Step1500()
    {
        NewbieModelPanel.ShowModel(true);
        yield return new WaitForMSeconds(500.0f);
        NewbieModelPanel.ShowModel(false);

        var menu = this.gameObject.AddComponent<NewbieStart_Menu>();
        menu.Play(new LPCValue[] {
            NewbieStart_Menu.CreateMenu(
                string.Format(L.NewbieStep1400_17, PlayerStyle.DescCN(ME.user.Query<int>("style")), "[e4751b]"),
                "", 31004, L.NewbieStep1400_18)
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
        // Set before the wait for InstancePanel2.instance below.
        InstancePanel2.lastIndex = 2;

        Debug.Log("step == 1400 - 16");

        while( null == InstancePanel2.instance )
        {
            yield return null;
        }

        Debug.Log("step == 1400 - 17");

        NewbieModelPanel.ShowModel(true);
        yield return new WaitForMSeconds(300.0f);
        NewbieModelPanel.ShowModel(false);

        GameObject instance = GameObject.Find("/新界面/全屏界面挂载点/InstancePanel2(Clone)/Content/Panel/instances/2");
        while( null == instance || !instance.activeInHierarchy )
        {
            instance = GameObject.Find("/新界面/全屏界面挂载点/InstancePanel2(Clone)/Content/Panel/instances/2");
            yield return null;
        }

        Debug.Log("step == 1400 - 18");

        NewbieModel.ShowModel(instance);
        go = GameObject.Find("/新界面/全屏界面挂载点/InstancePanel2(Clone)/InfoPanel(Clone)/Panel/按钮(右->左)/2");
        // Runs while button "2" exists, rechecking every 500 ms, and re-adds the arrow whenever
        // the found object has none. It ends once Find returns null.
        while( null != go )
        {
            if( null == go.GetComponent<NewbieArrow>() )
            {
                NewbieArrow.SetNewArrow(go, new Vector3(-105.0f, 0.0f, -100.0f), false);
            }

            yield return new WaitForMSeconds(500.0f);
            go = GameObject.Find("/新界面/全屏界面挂载点/InstancePanel2(Clone)/InfoPanel(Clone)/Panel/按钮(右->左)/2");
        }

        Debug.Log("step == 1400 - 19");

        NewbieModel.HideModel(instance);
        // If the instance panel has closed by now, the whole of Step1500 restarts from its
        // dialogue.
        if( null == InstancePanel2.instance )
        {
            Coroutine.DispatchService(Step1500(), this.gameObject, null, string.Empty);
            yield break;
        }
        InstancePanel2.instance.Selected = 3;
        // One frame passes after changing Selected before entry 3 is looked up.
        yield return null;

        instance = GameObject.Find("/新界面/全屏界面挂载点/InstancePanel2(Clone)/Content/Panel/instances/3");
        // Entry 3 may be missing; the highlight is then skipped and the flow continues.
        if( null != instance )
        {
            NewbieModel.ShowModel(instance);
        }

        Debug.Log("step == 1400 - 20");

        go = GameObject.Find("/新界面/全屏界面挂载点/InstancePanel2(Clone)/InfoPanel(Clone)/Panel/按钮(右->左)/1");
        // This loop checks only that the object exists, not that it is active, and it polls every
        // 500 ms.
        while( null == go )
        {
            go = GameObject.Find("/新界面/全屏界面挂载点/InstancePanel2(Clone)/InfoPanel(Clone)/Panel/按钮(右->左)/1");
            yield return new WaitForMSeconds(500.0f);
        }

        Debug.Log("step == 1400 - 21");

        // The click hides the entry highlight and records 1500. In NewbieStep1500's Start, 1500 is
        // one of the two steps routed to its _Play.
        NewbieArrow.SetNewArrow(go, new Vector3(-105.0f, 0.0f, -100.0f), false, delegate(GameObject sender)
        {
            if( null != instance )
            {
                NewbieModel.HideModel(instance);
            }
            CmdNewbieChangeState.Go(1500);
        });
    }
}
