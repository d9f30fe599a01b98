/*
 * Plays a scale-in tween on this object, then sets three star icons from the instance score. Icons
 * already earned before the run change sprite at once. Newly earned ones change after the tween
 * through _go. When the normal star is newly earned, this also triggers a Kongregate stat call for
 * the first chapter instance and, for Facebook users, a delayed share offer with a bonus.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Logic;
using static Logic.Operation;
using Logic.LPC;

public class MagicAnim : MonoBehaviour
{
    public GameObject perfectIcon = null;
    public GameObject advIcon = null;
    public GameObject normalIcon = null;
    private static string shareLink = "http://share.example";
    private static string linkCaption = "http://share.example";

    /// <summary>
    /// Read when the class is first used; Share picks one of these at random as the link
    /// description.
    /// </summary>
    private static List<string> linkDes = new List<string>() { L.Share_6, L.Share_7, L.Share_8, L.Share_9, L.Share_10, L.Share_11 };

    //Magic Bg anim
    public float magicDelay = 0.1f;
    /// <summary>
    /// With no value set this is 0, so the object starts at zero scale.
    /// </summary>
    public float magicFactor;
    private Vector3 orginMagicScale;
    private Vector3 destMagicScale;
    public float magicTime = 0.2f;
    public iTween.EaseType magicAnimType = iTween.EaseType.easeOutBack;
    public static MagicAnim instance;

    public void OnMsgComming()
    {
        // With no reward, no icon changes.
        LPCValue reward = InstanceM.GetInstanceScore();
        if (reward == null)
        {
            return;
        }

        LPCMapping old_value = reward.AsMapping["old_value"].AsMapping;
        LPCMapping new_value = reward.AsMapping["new_value"].AsMapping;

        // A non-zero old value means the star was earned earlier; otherwise a new value of 1 means
        // it was earned in this run and is shown after the tween.
        if (old_value[L.InstanceReport_5].AsInt != 0)
            normalIcon.GetComponent<UISprite>().spriteName = "蓝";
        else if (new_value[L.InstanceReport_5].AsInt == 1)
        {
            Coroutine.DispatchService(_go(normalIcon), this.gameObject); ;
            string name = reward.AsMapping["instance"].AsString;

            // Fires only on that platform when this instance is the first entry of the chapter
            // list.
            if (WebUrlM.platform2 == "kongregate" && InstanceM.instanceInChapterList.Count > 0 && InstanceM.instanceInChapterList[0] == name)
            {
                Application.ExternalCall("QCSendKongregate",
                    string.Format("http://stats.example/kongregate.do?gname=statisticsil&category=Hippolyta&uid={0}&value={1}",
                    WebUrlM.account, 1));
            }

            if (FB.IsLoggedIn || Sdk3rd.CheckLoginPlatform("fb"))
            {
                // The share offer is made only for instances in the chapter list.
                int index = InstanceM.instanceInChapterList.IndexOf(name);
                if (index >= 0)
                {
                    Coroutine.DispatchService(_share(name), this.gameObject);
                }
            }
        }

        if (old_value[L.InstanceReport_6].AsInt != 0)
            advIcon.GetComponent<UISprite>().spriteName = "白";
        else if (new_value[L.InstanceReport_6].AsInt == 1)
        {
            Coroutine.DispatchService(_go(advIcon), this.gameObject);
        }

        if (old_value[L.InstanceReport_7].AsInt != 0)
            perfectIcon.GetComponent<UISprite>().spriteName = "金";
        else if (new_value[L.InstanceReport_7].AsInt == 1)
        {
            Coroutine.DispatchService(_go(perfectIcon), this.gameObject);
        }
    }

    void Start()
    {
        Scheduler.Call(() =>
        {
            //back show
            destMagicScale = new Vector3(gameObject.transform.localScale.x, gameObject.transform.localScale.y, gameObject.transform.localScale.z);
            // For example, scale (1,1,1) with factor 0.5 starts at (0.5,0.5,0.5) and tweens back
            // to (1,1,1).
            orginMagicScale = destMagicScale * magicFactor;
            gameObject.transform.localScale = orginMagicScale;

            //animation
            iTween.ValueTo(gameObject, iTween.Hash("delay", magicDelay,
                "from", orginMagicScale,
                "to", destMagicScale,
                "easetype", magicAnimType,
				"onupdate", "OnMagicEventHandler",
                "time", magicTime));

            // Runs after the tween is started, so _go's wait is measured from about the same
            // moment.
            OnMsgComming();
        });
    }

	private void OnMagicEventHandler(Vector3 size)
    {
        gameObject.transform.localScale = size;
    }

    IEnumerator _go(GameObject ob)
    {
        // With the defaults this is (0.1 + 0.2 + 0.5) × 1000 = 800, a little after the tween ends.
        yield return new WaitForMSeconds((magicDelay + magicTime + 0.5f) * 1000);
        // Matches by reference, so only the three icon fields get a sprite.
        if (ob == normalIcon)
            normalIcon.GetComponent<UISprite>().spriteName = "蓝";
        else if (ob == advIcon)
            advIcon.GetComponent<UISprite>().spriteName = "白";
        else if (ob == perfectIcon)
            perfectIcon.GetComponent<UISprite>().spriteName = "金";
        yield break;
    }

    IEnumerator _share(string instanceName)
    {
        yield return new WaitForMSeconds(200);
        // Rechecks FB.IsLoggedIn. A login detected only through Sdk3rd passes the earlier gate but
        // gets no dialog here.
        if (FB.IsLoggedIn)
        {
            // The dialog advertises 30 bind_gem as the share reward.
            LPCValue reward = LPCValueFactory.CreateMapping();
            reward.AsMapping.Add("bonus_type", LPCValueFactory.Create("bind_gem"));
            reward.AsMapping.Add("amount", LPCValueFactory.Create(30));
            MenuFactory.ShowBoolDialog(L.Share_1, string.Empty, string.Format(L.Share_2, instanceName),
                string.Empty, L.Share_3, L.Share_4, reward, false, (dialog) =>
                {
                    Share(instanceName, dialog);
                });
        }

        yield break;
    }

    private void Share(string instanceName, GameObject dialog)
    {
        // The int overload of Random.Range excludes its upper bound, so the index is always within
        // linkDes.
        FaceBookApi.Share(shareLink, instanceName, L.Share_5,
            linkDes[Random.Range(0, linkDes.Count)], linkCaption, (result) =>
            {
                // Only a successful share requests the bonus and closes the dialog; otherwise the
                // dialog stays open.
                if ((bool)result)
                {
                    CmdFbShareBonus.Go(instanceName);
                    GameObject.DestroyImmediate(dialog);
                }
            }
        );
    }
}
