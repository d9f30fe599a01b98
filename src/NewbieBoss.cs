/*
 * Points a guide arrow at a boss model for the newbie step current at wake-up, and removes it once
 * the player enters combat. Awake, through Scheduler.Call, maps NewBie.Step to a model name and
 * arrow placement and starts ShowBossArrow. ShowBossArrow waits for the model under the fixed
 * model path, skips a dying model, and hangs the downloaded ui_Guide1 prefab under it as guide.
 * Update checks the combat status every frame and destroys guide.
 */
using UnityEngine;
using System.Collections;

public class NewbieBoss : MonoBehaviour {
    GameObject guide;
    GameObject monster;

    void Awake()
    {
        Scheduler.Call(() => {
            // Only steps 1100, 1300, 1400, 1500, 1600, 1700 and 1800 show an arrow; any other
            // step, such as 1200, shows none.
            switch (NewBie.Step)
            {
                case 1100:
                    Coroutine.DispatchService(ShowBossArrow(L.NewbieBoss_1, new Vector3(-7.5f, -4.5f, 0f), new Vector3(0.018f, 0.018f, 0.018f), GuideUI.DIRS.LeftUP), gameObject, null, string.Empty);
                    break;
                case 1300:
                    Coroutine.DispatchService(ShowBossArrow(L.NewbieBoss_2, new Vector3(-1f, 0f, 0f), new Vector3(0.018f, 0.018f, 0.018f), GuideUI.DIRS.RightDown), gameObject, null, string.Empty);
                    break;
                case 1400:
                    Coroutine.DispatchService(ShowBossArrow(L.NewbieBoss_3, new Vector3(-1f, 0f, 0f), new Vector3(0.018f, 0.018f, 0.018f), GuideUI.DIRS.RightDown), gameObject, null, string.Empty);
                    break;
                case 1500:
                    Coroutine.DispatchService(ShowBossArrow(L.NewbieBoss_4, new Vector3(-1f, -3f, 0f), new Vector3(0.018f, 0.018f, 0.018f), GuideUI.DIRS.RightUp), gameObject, null, string.Empty);
                    break;
                case 1600:
                    Coroutine.DispatchService(ShowBossArrow(L.NewbieBoss_5, new Vector3(-1f, 0f, 0f), new Vector3(0.018f, 0.018f, 0.018f), GuideUI.DIRS.RightDown), gameObject, null, string.Empty);
                    break;
                case 1700:
                    Coroutine.DispatchService(ShowBossArrow(L.NewbieBoss_6, new Vector3(-6.5f, -4.5f, 0f), new Vector3(0.018f, 0.018f, 0.018f), GuideUI.DIRS.LeftUP), gameObject, null, string.Empty);
                    break;
                case 1800:
                    Coroutine.DispatchService(ShowBossArrow(L.NewbieBoss_7, new Vector3(-7.2f, -3.2f, 0f), new Vector3(0.018f, 0.018f, 0.018f), GuideUI.DIRS.LeftUP), gameObject, null, string.Empty);
                    break;
                default:
                    break;
            }
        });
    }

    void Update()
    {
        Scheduler.Call(() =>
        {
            // Logic.ME.isInGame is checked first, so the user's status is read only while in game.
            if (guide != null && Logic.ME.isInGame && Logic.ME.user.status.CheckStatus("COMBAT"))
            {
                Object.DestroyObject(guide);
            }
        });
    }

    IEnumerator ShowBossArrow(string name, Vector3 pos, Vector3 scale, GuideUI.DIRS dir)
    {
        string path = "/模型/怪物模型/" + name;
        GameObject go = GameObject.Find(path);
        // Waits once even when the model was found at once; after that, Find is retried with a
        // WaitForMSeconds(1000) pause between tries.
        yield return new WaitForMSeconds(500);
        while (go == null)
        {
            go = GameObject.Find(path);
            yield return new WaitForMSeconds(1000);
        }

        AnimationPlay ani = go.GetComponentInChildren<AnimationPlay>();
        // Checked only once, right after the model is found.
        if (ani != null && ani.IsPlayingAni("die"))
        {
            yield break;
        }

        ResourceCtr.DownLoad("prefabs/MainMenu/ui_Guide1",
            delegate(UnityEngine.Object prefab)
            {
                if (this == null || go == null)
                    return;
                guide = GameObjectLoader.Instantiate(prefab as GameObject, go.transform);
                guide.transform.localPosition = pos;
                guide.transform.localScale = scale;
                // Rotate adds to the prefab's own rotation, unlike setting localEulerAngles, so
                // the result depends on how the prefab is oriented.
                guide.transform.Rotate(30f, 180f, 0f);
                guide.GetComponent<GuideUI>().Dir = dir;
            },
            ResourceCtr.PRIORITY.HIGHT, 300);
    }
}
