/*
 * Points a guide arrow at the next abyss target for a new player, but only while NewBie.Step is
 * 1710 or 1750 and Logic.AbyssM.MaxStep is at most 1; otherwise the component removes itself.
 * Awake runs the parameterless ShowArrow once, and again after every MSG_TASKINSTANCE_MONSTERS
 * message, through a done hook keyed by the game object's instance ID that OnDestroy removes. That
 * ShowArrow waits for the map and room data and picks the first room not yet entered. It then
 * starts the five-argument ShowArrow, which waits for the target object and hangs the downloaded
 * guide prefab under it as guide.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class NewbieAbyss : MonoBehaviour {
    GameObject guide = null;

    /// <summary>
    /// Order matters: ShowArrow targets the first of these IDs for which CheckEnter is false, so
    /// 610007 is checked before 610006.
    /// </summary>
    List<int> rooms = new List<int> { 610003, 
                                      610004, 
                                      610005,
                                      610007,
                                      610006 };
    void Awake()
    {
        if ((NewBie.Step != 1710 && NewBie.Step != 1750) || Logic.AbyssM.MaxStep > 1)
        {
            // Removes only this component, not the game object; the return keeps the message hook
            // from being registered.
            DestroyObject(this);
            return;
        }
        
        Coroutine.DispatchService(ShowArrow(), gameObject, null, string.Empty);
        Logic.MsgM.RegisterDoneHook("MSG_TASKINSTANCE_MONSTERS", gameObject.GetInstanceID().ToString(), delegate(string cmd, Logic.LPC.LPCValue para)
        {
            Coroutine.DispatchService(ShowArrow(), gameObject, null, string.Empty);
        });
    }

    void OnDestroy()
    {
        Logic.MsgM.RemoveDoneHook("MSG_TASKINSTANCE_MONSTERS", gameObject.GetInstanceID().ToString());
    }

    IEnumerator ShowArrow() {
        if (guide != null)
            DestroyObject(guide);

        while (TaskInstanceMap.bInit == false) {
            yield return null;
        }
        
        // Stays 0 when every room passes CheckEnter, which falls to the default case and shows no
        // arrow.
        int rno = 0;
        for (int i = 0; i < rooms.Count; i++) {
            // Blocks on each room in turn until its visible data exists, so a later room is never
            // checked before an earlier one is loaded.
            while (Logic.TaskInstanceM.GetVisibleData(rooms[i]) == null) {
                yield return null;
            }
            if (!Logic.TaskInstanceM.CheckEnter(rooms[i])) {
                rno = rooms[i];
                break;
            }
        }

        switch (rno) {
            case 610003:
                Coroutine.DispatchService(ShowArrow("/模型/怪物模型/" + L.NewbieAbyss_1, new Vector3(-1f, 0.65f, 0f), new Vector3(0.015f, 0.015f, 0.015f), new Vector3(30f, 180f, 0f), GuideUI.DIRS.RightDown), gameObject, null, string.Empty);
                break;
            case 610004:
                Coroutine.DispatchService(ShowArrow("/Map/格子/格子元素/610004/传送光效挂载点/ep_ef_ui_025(Clone)", new Vector3(1.8f, 0f, 0f), new Vector3(0.005f, 0.005f, 0.018f), Vector3.zero, GuideUI.DIRS.LeftDown), gameObject, null, string.Empty);
                break;
            case 610005:
                Coroutine.DispatchService(ShowArrow("/模型/怪物模型/" + L.NewbieAbyss_2, new Vector3(-0.6f, -3f, 0f), new Vector3(0.015f, 0.015f, 0.015f), new Vector3(30f, 180f, 0f), GuideUI.DIRS.RightUp), gameObject, null, string.Empty);
                break;
            case 610007:
                Coroutine.DispatchService(ShowArrow("/Map/格子/格子元素/610007/传送光效挂载点/ep_ef_ui_025(Clone)", new Vector3(0.2f, -0.8f, 0f), new Vector3(0.005f, 0.005f, 0.018f), Vector3.zero, GuideUI.DIRS.RightUp), gameObject, null, string.Empty);
                break;
            case 610006:
                Coroutine.DispatchService(ShowArrow("/模型/怪物模型/" + L.NewbieAbyss_3, new Vector3(-6f, 0f, 0f), new Vector3(0.015f, 0.015f, 0.015f), new Vector3(30f, 180f, 0f), GuideUI.DIRS.LeftDown), gameObject, null, string.Empty);
                break;
            default:
                break;
        }
    }
    IEnumerator ShowArrow(string path, Vector3 pos, Vector3 scale, Vector3 rota, GuideUI.DIRS dir)
    {
        GameObject go = GameObject.Find(path);
        // Polls Find once per frame until the target exists, so this coroutine can wait with no
        // time limit.
        while (go == null) {
            go = GameObject.Find(path);
            yield return null;
        }
        ResourceCtr.DownLoad("prefabs/MainMenu/ui_Guide1",
            delegate(UnityEngine.Object prefab)
            {
                // this == null uses Unity's destroyed-object check, so nothing is attached if the
                // component or the target was destroyed during the download.
                if (this == null || go == null)
                    return;
                guide = GameObjectLoader.Instantiate(prefab as GameObject, go.transform);
                guide.transform.localPosition = pos;
                guide.transform.localScale = scale;
                guide.transform.localEulerAngles = rota;
                guide.GetComponent<GuideUI>().Dir = dir;
            },
            ResourceCtr.PRIORITY.HIGHT, 300);
    }
}
