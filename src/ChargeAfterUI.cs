/*
 * Shows one after-charge popup comparing gems, VIP score and VIP rank before and after a charge.
 * Show reuses the static instance, or downloads the prefab and instantiates it under Model; the
 * new copy registers itself as instance in Awake and survives scene loads. SetData starts a
 * coroutine that waits out scene loading, plays a sound and fills the rows. The popup then shows
 * itself and is destroyed after delayTime seconds, on a select event or on a confirm click.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Logic;

public class ChargeAfterUI : MonoBehaviour
{
    public CButton confirmBtn;
    public List<GameObject> contents;
    public float delayTime = 5;
    public static ChargeAfterUI instance;

    public static void Show(Logic.LPC.LPCValue v)
    {
        if (instance == null)
        {
            ResourceCtr.DownLoad("prefabs/VipChargeDialog/ChargeAfter", delegate(Object prefab)
            {
                GameObject parent = GameObject.Find("Model");
                if (parent == null || prefab == null)
                {
                    return;
                }
                // The copy stays hidden until SetContents has filled the rows.
                GameObjectLoader.InstantiateLayer(prefab as GameObject, parent.transform);
                instance.gameObject.SetActive(false);
                instance.SetData(v);
            }, ResourceCtr.PRIORITY.HIGHT, 0);
        }
        else
        {
            instance.SetData(v);
        }
    }
    void Awake()
    {
        Scheduler.Call(delegate
        {
            instance = this;
            DontDestroyOnLoad(gameObject);
            // Any select event destroys the popup, whatever its state.
            UIEventListener.Get(gameObject).onSelect += delegate(GameObject go, bool state)
            {
                 Destroy(gameObject);
            };

            confirmBtn.ClickHandler += delegate(GameObject sender)
            {
                Destroy(gameObject);
            };
        });
    }
    public void SetData(Logic.LPC.LPCValue v)
    {
        Coroutine.DispatchService(_SetData(v), gameObject);
    }
    IEnumerator _SetData(Logic.LPC.LPCValue v)
    {
        while (SceneM.IsLoading)
        {
            yield return null;
        }
        yield return new WaitForMSeconds(100);
        SoundPlay.Play(SoundPlay.GetSoundFile("level_up"), false, true);
        SetContents(v);
    }
    void SetContents(Logic.LPC.LPCValue v)
    {
        if (v == null)
        {
            for (int i = 0; i < contents.Count; i++)
            {
                contents[i].SetActive(false);
            }
            return;
        }
        List<string> temp = new List<string>();
        // v holds the amounts just added, so each "from" value is the current total minus them:
        // 500 gems now with gem 100 in v shows 400 to 500.
        temp.Add((ME.user.QueryGem() - v.AsMapping["gem"].AsInt).ToString());
        temp.Add((ME.user.dbase.Query("charge_vip/sum_score", 0) - v.AsMapping["vip_score"].AsInt).ToString());
        temp.Add("VIP" + VipM.GetUserVipRankLevel(ME.user.dbase.Query("charge_vip/sum_score", 0) - v.AsMapping["vip_score"].AsInt));

        List<string> vs = new List<string>();
        vs.Add(ME.user.QueryGem().ToString());
        vs.Add(ME.user.dbase.Query("charge_vip/sum_score", 0).ToString());
        vs.Add("VIP" + VipM.GetUserVipRankLevel());

        // Each row reads the same index in temp and vs, which hold three entries each.
        for (int i = 0; i < contents.Count; i++)
        {
            UILabel labelfrom = U3DUtil.FindChild(contents[i], "LabelFrom").GetComponent<UILabel>();
            UILabel labelto = U3DUtil.FindChild(contents[i], "LabelTo").GetComponent<UILabel>();
            labelfrom.text = temp[i];
            labelto.text = vs[i];
            contents[i].SetActive(true);
        }
        gameObject.SetActive(true);
        Coroutine.DispatchService(OnDestory(), gameObject);
    }
    IEnumerator OnDestory()
    {
        // With delayTime 5 the argument passed is 5000.
        yield return new WaitForMSeconds(1000 * delayTime);
        Destroy(gameObject);
    }
}
