/*
 * Runs one stretch of the newbie tutorial as a component. On start it reads NewBie.Step and two
 * checkpoint flags, removes itself if they rule the stage out, and otherwise resumes at one of
 * three coroutines. _Play shows the back-to-town animation and an intro dialogue, then hands off
 * to Step1610, which walks the player through the lineage screen; Step1610 in turn starts
 * Step1700, which leads to the world map and instance panel. Progress is sent with
 * CmdNewbieChangeState.Go, and the coroutines wait until NewBie.Step reports the new value before
 * going on. Each wait polls once per frame, mostly with GameObject.Find on fixed hierarchy paths.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Logic.LPC;
using static Logic.Operation;
using Logic.Equipment.Props;

public class NewbieStep1600 : MonoBehaviour {
    /// <summary>
    /// Holds the last NewBie.Step this component read. Start uses it to pick a coroutine, and the
    /// waiting loops overwrite it as they poll.
    /// </summary>
    int step;
    void Start()
    {
        Scheduler.Call(() =>
        {
            step = NewBie.Step;
            // Only steps 1000 through 1699 keep the component; for example, step 999 or 1700
            // destroys it at once.
            if (step < 1000 || step >= 1700)
            {
                DestroyObject(this);
                return;
            }
            // The first checkpoint flag must be present and equal to 1; a missing key or any other
            // value removes the component.
            var flags = Logic.InstanceM.CheckPoints;
            var k = L.NewbieStep1600_1;
            if(!flags.ContainsKey(k))
            {
                DestroyObject(this);
                return;
            }
            if (flags[k] != 1)
            {
                DestroyObject(this);
                return;
            }
            // If the second checkpoint is already 1, the tutorial jumps straight to step 1700 and
            // no coroutine starts.
            k = L.NewbieStep1600_2;
            if (flags.ContainsKey(k))
            {
                if (flags[k] == 1)
                {
                    CmdNewbieChangeState.Go(1700);
                    DestroyObject(this);
                    return;
                }
            }
            // Steps 1600 and 1601 start from the beginning, and 1610 and 1611 resume at the
            // lineage screen. Every other step from 1000 to 1699, such as 1000, 1612 or 1620, goes
            // to Step1700.
            if (step == 1600 || step == 1601)
            {
                Coroutine.DispatchService(_Play(), gameObject, null, string.Empty);
            }
            else if (step == 1610 || step == 1611)
            {
                Coroutine.DispatchService(Step1610(), gameObject, null, string.Empty);
            }
            else
            {
                Coroutine.DispatchService(Step1700(), gameObject, null, string.Empty);
            }
        });
    }

    IEnumerator _Play()
    {
        // This is normally satisfied at once, because Start only dispatches here for these two
        // steps.
        while(NewBie.Step != 1600 && NewBie.Step != 1601) { yield return null; }
        // Also waits until the current scene is "Pathing" and the local player's model can be
        // found.
        while(SceneM.CurrScene != "Pathing" || CharModel.FindModel(Logic.ME.GetRid()) == null) { yield return null; }
        step = NewBie.Step;
        // Recording 1601 means that if the stage is entered again at this step, Start sends it
        // back into _Play.
        CmdNewbieChangeState.Go(1601);
        NewbieModelPanel.ShowModel(true);
        // 回酒馆动画
        if (gameObject.GetComponent<NewbieBackTown>() == null)
        {
            // The component is added only if it is absent, so repeated runs do not stack copies.
            gameObject.AddComponent<NewbieBackTown>();
        }
        // Each animation runs as its own coroutine. The IsPlaying loops make the return leg start
        // only after the outgoing leg has finished.
        Coroutine.DispatchService(NewbieBackTown.instance._UserBackTown(), gameObject, null, string.Empty);
        while (NewbieBackTown.instance.IsPlaying)
        {
            yield return null;
        }
        // 回来
        Coroutine.DispatchService(NewbieBackTown.instance._UserGoBack(), gameObject, null, string.Empty);
        while (NewbieBackTown.instance.IsPlaying)
        {
            yield return null;
        }
        // This closes the panel opened at the start of _Play, which stays up through both
        // animations.
        NewbieModelPanel.ShowModel(false);
        var menu = gameObject.AddComponent<NewbieStart_Menu>();
        // Five dialogue entries play in order, alternating between entries using 31004 with a
        // speaker label from L and lines spoken under the player's name. "[e4751b]" fills the
        // second format slot.
        menu.Play(new LPCValue[] {
            NewbieStart_Menu.CreateMenu(string.Format(L.NewbieStep1600_3, Logic.PlayerStyle.DescCN(Logic.ME.user.Query<int>("style")), "[e4751b]"),
                string.Empty, 31004, L.NewbieStep1600_4, 0),
            NewbieStart_Menu.CreateMenu(NewBie.CityTalk9(), string.Empty, 0, Logic.ME.user.GetName(), 0),
            NewbieStart_Menu.CreateMenu(string.Format(L.NewbieStep1600_5, Logic.PlayerStyle.DescCN(Logic.ME.user.Query<int>("style")), "[e4751b]"),
                string.Empty, 31004, L.NewbieStep1600_6, 0),
            NewbieStart_Menu.CreateMenu(NewBie.LineageTalk(), string.Empty, 0, Logic.ME.user.GetName(), 0),
            NewbieStart_Menu.CreateMenu(string.Format(L.NewbieStep1600_7, NewBie.FirstLineage()), string.Empty, 31004, L.NewbieStep1600_8, 0)
        });
        while(menu.IsPlaying) { yield return null; }
        CmdNewbieChangeState.Go(1610);
        // Assigning inside the condition keeps step current while the coroutine waits for 1610 to
        // be reported back.
        while((step = NewBie.Step) != 1610) { yield return null; }
        NewbieModelPanel.ShowModel(true);
        yield return new WaitForMSeconds(1500f);
        NewbieModelPanel.ShowModel(false);
        Coroutine.DispatchService(Step1610(), gameObject, null, string.Empty);
    }
    IEnumerator Step1610()
    {
        // Polls every frame until the lineage button exists and is active, then lets one more
        // frame pass before attaching the arrow.
        var go = GameObject.Find("/新界面/RightMenu/Panel/血统");
        while(go == null || !go.activeInHierarchy) {
            go = GameObject.Find("/新界面/RightMenu/Panel/血统");
            yield return null;
        }
        yield return null;
        NewbieArrow.SetNewArrow(go, new Vector3(66f, -50f, -100f), false);
        // A non-null LineageUI.singleton is what signals that the lineage screen has opened.
        while(LineageUI.singleton == null) {
            yield return null;
        }
        yield return null;
        CmdNewbieChangeState.Go(1611);
        go = GameObject.Find("/新界面/全屏界面挂载点/Lineage(Clone)/Constellation");
        NewbieModel.ShowModel(go);
        NewbieModelPanel.ShowModel(true);
        while(go.GetComponentInChildren<Constellation>() == null) {
            yield return null;
        }
        NewbieModelPanel.ShowModel(false);
        Constellation col = go.GetComponentInChildren<Constellation>();
        // Clearing the constellation lets its points be lit one by one further down.
        col.Clear();
        // 点亮界面
        go = GameObject.Find("/新界面/全屏界面挂载点/Lineage(Clone)/ScrollPanel/Panel/Grid/Item0");
        while(go == null || !go.activeInHierarchy) {
            go = GameObject.Find("/新界面/全屏界面挂载点/Lineage(Clone)/ScrollPanel/Panel/Grid/Item0");
            yield return null;
        }
        GameObject effect = null;
        // The prefab loads asynchronously; the callback stores it in effect, and the loop waits
        // until it is set.
        ResourceCtr.DownLoad("EffectPrefabs/", "ep_ef_ui_022b", obj => effect = obj as GameObject, ResourceCtr.PRIORITY.HIGHT);
        while(effect == null) {
            yield return null;
        }
        // The effect is created under Item0, kept for one second, then destroyed.
        GameObject ef = GameObjectLoader.InstantiateLayer(effect, go.transform);
        NewbieModelPanel.ShowModel(true);
        yield return new WaitForMSeconds(1000f);
        NewbieModelPanel.ShowModel(false);
        if (ef != null) {
            DestroyObject(ef);
        }
        go = GameObject.Find("/新界面/全屏界面挂载点/Lineage(Clone)/Constellation");
        if (go != null) {
            col = go.GetComponentInChildren<Constellation>();
            int level = 0;
            if (col != null) {
                NewbieModelPanel.ShowModel(true);
                col.SetPoint(level);
                // SetPoint is called for levels 0 through 9, with 300 ms after each of the nine
                // increments. That takes 9 × 300 = 2700 ms, plus the final 500 ms, for about 3.2 s
                // in total.
                while(level < 9) {
                    level++;
                    col.SetPoint(level);
                    yield return new WaitForMSeconds(300f);
                }
                yield return new WaitForMSeconds(500f);
                NewbieModelPanel.ShowModel(false);
            }
        }
        // 点击训练
        go = GameObject.Find("/新界面/全屏界面挂载点/Lineage(Clone)/InfoPanel(Clone)/Panel/按钮(右->左)/1");
        while(go == null || !go.activeInHierarchy) {
            go = GameObject.Find("/新界面/全屏界面挂载点/Lineage(Clone)/InfoPanel(Clone)/Panel/按钮(右->左)/1");
            yield return null;
        }
        // Clicking the train button sends 1620, and the loop below waits until that value is
        // reported.
        NewbieArrow.SetNewArrow(go, new Vector3(-105f, 0f, -100f), false, (sender) => {
            CmdNewbieChangeState.Go(1620);
        });
        Debug.Log("step == 1600 - 9");
        while((step = NewBie.Step) != 1620) {
            yield return null;
        }
        // After 1620 is seen, the step is set to 1612. If the stage starts again at 1612, Start
        // routes it to Step1700.
        CmdNewbieChangeState.Go(1612);
        NewbieModelPanel.ShowModel(true);
        yield return new WaitForMSeconds(1500f);
        NewbieModelPanel.ShowModel(false);
        // 点击关闭按钮
        go = GameObject.Find("/新界面/全屏界面挂载点/Lineage(Clone)/InfoPanel(Clone)/Panel/按钮(右->左)/0");
        // The wait also ends if the lineage screen closes first. In that case Step1700 starts
        // directly; otherwise clicking the close button starts it.
        while((go == null || !go.activeInHierarchy) && LineageUI.singleton != null) {
            go = GameObject.Find("/新界面/全屏界面挂载点/Lineage(Clone)/InfoPanel(Clone)/Panel/按钮(右->左)/0");
            yield return null;
        }
        if (LineageUI.singleton == null) {
            Coroutine.DispatchService(Step1700(), gameObject, null, string.Empty);
        } else {
            NewbieArrow.SetNewArrow(go, new Vector3(-105f, 0f, -100f), false, (sender) => {
                Coroutine.DispatchService(Step1700(), gameObject, null, string.Empty);
            });
        }
    }

    IEnumerator Step1700()
    {
        NewbieModelPanel.ShowModel(true);
        yield return new WaitForMSeconds(500f);
        NewbieModelPanel.ShowModel(false);
        var menu = gameObject.AddComponent<NewbieStart_Menu>();
        menu.Play(new LPCValue[] {
            NewbieStart_Menu.CreateMenu(string.Format(L.NewbieStep1600_19, Logic.PlayerStyle.DescCN(Logic.ME.user.Query<int>("style")), "[e4751b]"),
                string.Empty, 31004, L.NewbieStep1600_20,0)
        });
        while(menu.IsPlaying) { yield return null; }
        var go = GameObject.Find("/新界面/主界面/Panel/WorldMap/世界地图");
        while(go == null || !go.activeInHierarchy) {
            go = GameObject.Find("/新界面/主界面/Panel/WorldMap/世界地图");
            yield return null;
        }
        NewbieArrow.SetNewArrow(go, new Vector3(45f, -30f, -100f), false);
        // This is set before waiting on InstancePanel2.instance, so it is already in place when
        // the panel appears.
        InstancePanel2.lastIndex = 4;
        while(InstancePanel2.instance == null) { yield return null; }
        NewbieModelPanel.ShowModel(true);
        yield return new WaitForMSeconds(300f);
        NewbieModelPanel.ShowModel(false);
        var instance = GameObject.Find("/新界面/全屏界面挂载点/InstancePanel2(Clone)/Content/Panel/instances/4");
        while(instance == null || !instance.activeInHierarchy) {
            instance = GameObject.Find("/新界面/全屏界面挂载点/InstancePanel2(Clone)/Content/Panel/instances/4");
            yield return null;
        }
        NewbieModel.ShowModel(instance);
        go = GameObject.Find("/新界面/全屏界面挂载点/InstancePanel2(Clone)/InfoPanel(Clone)/Panel/按钮(右->左)/2");
        // Keeps an arrow on button 2 for as long as the button exists, checking every 500 ms and
        // adding the arrow again if it has been removed. The loop ends once the button can no
        // longer be found.
        while(go != null) {      
            if (go.GetComponent<NewbieArrow>() == null) {
                NewbieArrow.SetNewArrow(go, new Vector3(-105f, 0f, -100f), false);
            }
            yield return new WaitForMSeconds(500f);   
            go = GameObject.Find("/新界面/全屏界面挂载点/InstancePanel2(Clone)/InfoPanel(Clone)/Panel/按钮(右->左)/2");
        }
        NewbieModel.HideModel(instance);
        // Moves the selection to entry 5, then waits one frame before highlighting that entry.
        InstancePanel2.instance.Selected = 5;
        yield return null;
        instance = GameObject.Find("/新界面/全屏界面挂载点/InstancePanel2(Clone)/Content/Panel/instances/5");
        if (instance != null) {
            NewbieModel.ShowModel(instance);
        }
        Debug.Log("step == 1600 - 20");
        go = GameObject.Find("/新界面/全屏界面挂载点/InstancePanel2(Clone)/InfoPanel(Clone)/Panel/按钮(右->左)/1");
        // Unlike the earlier waits, this one only needs button 1 to exist, not to be active.
        while(go == null) {
            go = GameObject.Find("/新界面/全屏界面挂载点/InstancePanel2(Clone)/InfoPanel(Clone)/Panel/按钮(右->左)/1");
            yield return null;
        }
        Debug.Log("step == 1600 - 21");
        // Clicking button 1 removes the highlight and sends 1700. From then on Start destroys this
        // component at once whenever it runs.
        NewbieArrow.SetNewArrow(go, new Vector3(-105f, 0f, -100f), false, sender => {
            if (instance != null) {
                NewbieModel.HideModel(instance);
            }
            CmdNewbieChangeState.Go(1700);
        });
    }
}
