/*
 * Hides the CI texture and asynchronously loads four login effects under this transform, plus a
 * button glow under the start and register buttons. Once a glow's Animation stops playing,
 * RandomShow hands it to RandomEffectCtr with min 5 and max 10.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// 加载登陆界面特效
/// </summary>
public class LoginEffectLoader : MonoBehaviour
{
    public UITexture CI;

    public GameObject registerBtn;
    public GameObject startBtn;

    void Awake()
    {
        CI.gameObject.SetActive(false);

        LoaderEffect("ep_ef_ui_026_bianfu", false, transform);
        LoaderEffect("ep_ef_ui_026_deng", false, transform);
        LoaderEffect("ep_ef_ui_026_shuguai", false, transform);
        LoaderEffect("ep_ef_ui_026_wuxiao", false, transform);

        LoaderEffect("ep_ef_ui_029_btn", true, startBtn.transform);
        LoaderEffect("ep_ef_ui_029_btn", true, registerBtn.transform);
    }

    void LoaderEffect(string path, bool random, Transform transf)
    {
        ResourceCtr.DownLoad("EffectPrefabs/" + path, delegate(UnityEngine.Object ob)
        {
            // A destroyed MonoBehaviour compares equal to null in Unity, so a download finishing
            // after the screen is gone does nothing.
            if (this == null) return;

            GameObject obje = GameObjectLoader.InstantiateLayer(ob as GameObject, transf);

            //调整按钮光效参数
            if (ob.name == "ep_ef_ui_029_btn")
            {
                obje.transform.localPosition = new Vector3(0, 0, -10);
                obje.transform.localScale = new Vector3(1 / 176f, 1 / 58f, 1);
            }

            if (random)
            {
                Coroutine.DispatchService(RandomShow(obje), gameObject, null, string.Empty);
            }
        }, null, ResourceCtr.PRIORITY.NORMAL, true, 0);
    }

    IEnumerator RandomShow(GameObject ob)
    {
        Animation ani = ob.GetComponent<Animation>();
        // A missing Animation skips the wait.
        while (ani != null && ani.isPlaying)
        {
            yield return null;
        }

        if (this == null) yield break;
        RandomEffectCtr.StartRandomShow(ob);
        ob.GetComponent<RandomEffectCtr>().min = 5;
        ob.GetComponent<RandomEffectCtr>().max = 10;
    }
}
