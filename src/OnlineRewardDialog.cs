/*
 * Shows the online-time reward dialog. ShowFrame claims the bonus directly once no time remains.
 * Otherwise it instantiates the prefab under "Model" and passes the manager's reward list to Show.
 * Show lays out one reward item per entry, then sets up the buttons and countdown through
 * OnlineRewardTimeChange, which the manager's time event also calls. Awake subscribes that handler
 * and the disconnect handler, and OnDestroy unsubscribes both. While time remains, any click or
 * Return closes the dialog. Once it runs out, Confirm sends the claim and closes.
 */
using UnityEngine;
using Logic;
using Logic.LPC;
using static Logic.Operation;

public class OnlineRewardDialog : MonoBehaviour
{   
    public GameObject                   content;
    public GameObject                   item;
    public Transform[]                  path;
    public CButton                      btnClose;
    public CButton                      btnConfirm;
    public UILabel                      lbConfirm;
    public UILabel                      lbTitle;
    public UILabel                      lbInfo;
    public UILabel                      lbRemainTime;
    LPCArray                            arrReward;
    Transform                           startPos;
    /// <summary>
    /// X positions of the first item, indexed by reward count minus one. With three rewards the
    /// items sit at -140, 0 and 140, and with two at -70 and 70.
    /// </summary>
    int[] firstPos = { 0, -70, -140 };

	void Awake () 
    {
        Scheduler.Call(delegate
        {
            lbTitle.text = L.OnlineRewardDIALOG_1;
            lbInfo.text = "[b6ff83]" + L.OnlineRewardDIALOG_2;
            btnConfirm.ClickHandler += OnConfirm;
            btnClose.ClickHandler += OnClose;
            OnlineRewardManager.timeChange += OnlineRewardTimeChange;
            MsgM.eventDisconnect += DestroyDialog;
            btnConfirm.gameObject.SetActive(true);
        });
    }

    void OnDrawGizmos() 
    {
        iTween.DrawPath(path);
    }

    void OnDestroy()
    {
        OnlineRewardManager.timeChange -= OnlineRewardTimeChange;
        MsgM.eventDisconnect -= DestroyDialog;
        // Cancels any pending Invoke of UpdateOnlineRewardTime together with the event
        // unsubscriptions.
        CancelInvoke("UpdateOnlineRewardTime");
    }

    void DestroyDialog()
    {
        Destroy(gameObject);
    }
    public static void ShowFrame(Transform pos = null)
    {
        // With no wait left, the bonus is requested right away and no dialog is created.
        if (OnlineRewardManager.remainTime <= 0)
        {
            CmdGetOnlineBonus.Go(0);
            SoundPlay.Play("ef_btn_029");
            return;
        }

        // The prefab is loaded by path and placed under the scene object named "Model".
        GameObject preLoadTemp = ResourceLoader<GameObject, DefaultParser>.RawObject("prefabs/dialog/OnlineRewardDialog");
        GameObject temp = GameObjectLoader.InstantiateLayer(preLoadTemp, GameObject.Find("Model").transform);

        OnlineRewardDialog newFrame = temp.GetComponent<OnlineRewardDialog>();
        if (newFrame != null)
        {
            newFrame.Show(OnlineRewardManager.onlineRewardInfo, pos);
        }

        SoundPlay.Play("ef_btn_011");
    }

    void Show(LPCValue result, Transform pos)
    {
        // The reward array is read from the manager's info, and each entry is a mapping.
        arrReward = result.AsArray;
        startPos = pos;
        ShowReward();
        OnlineRewardTimeChange();
    }

    void Update()
    {
        Scheduler.Call(delegate
        {
            // A click or Return only closes the dialog during the countdown. After it, the buttons
            // decide.
            if (OnlineRewardManager.remainTime > 0)
            {
                if (Input.GetMouseButtonDown(0) || Input.GetKeyDown(KeyCode.Return))
                {
                    DestroyDialog();
                }
            }
        });
    }

    void ShowReward()
    {
        Vector3 trans = item.transform.localPosition;
        for (int i = 0, count = arrReward.Count; i < count; i++)
        {
            LPCValue temp = LPCValueFactory.CreateMapping();
            string key = null;
            // The loop keeps the last key. For a single-key entry such as {coin: 50}, the key
            // becomes bonus_type and 50 becomes the amount.
            foreach (string k in arrReward[i].AsMapping.Keys)
            {
                key = k;
            }
            temp.AsMapping.Add("bonus_type", LPCValueFactory.Create(key));
            temp.AsMapping.Add("amount", LPCValueFactory.Create(arrReward[i].AsMapping[key].AsInt));

            GameObject obj = GameObjectLoader.InstantiateLayer(item, content.transform);
            obj.SetActive(true);
            // The item is placed at firstPos plus 140 per index, keeping the template's y and z.
            obj.transform.localPosition = new Vector3(firstPos[count - 1] + 140 * i, trans.y, trans.z);
            obj.GetComponent<RewardItem>().SetItem(temp);

            string targetName = RewardM.GetTargetName(key);
            // The info label is only written for a known target name and a non-negative amount,
            // giving for example "name +50".
            if (!string.IsNullOrEmpty(targetName) && temp.AsMapping.ContainsKey("amount") && temp.AsMapping["amount"].AsInt >= 0)
            {
                int value = temp.AsMapping["amount"].AsInt;
                string symbol = value >= 0 ? "+" : "-";
                if (obj.GetComponent<RewardItem>().info != null)
                {
                    obj.GetComponent<RewardItem>().info.text = "[ffc75a]" + string.Format("{0} {1}{2}", targetName, symbol, Mathf.Abs(value));
                }
            }
        }
    }

    void OnlineRewardTimeChange()
    {
        int remain = OnlineRewardManager.remainTime;
        // Once the claim state is showing, later ticks at zero return early and leave the labels
        // untouched.
        if (remain <= 0 && lbConfirm.text == L.OnlineRewardDIALOG_4)
        {
            return;
        }
        
        if (remain > 0)
        {
            btnClose.gameObject.SetActive(false);
            // While counting down, the close button is hidden and confirm widens to 180. In the
            // claim state, confirm is 128 wide next to the close button.
            Vector3 defaultScale = new Vector3(180, btnConfirm.transform.localScale.y, btnConfirm.transform.localScale.z);
            btnConfirm.gameObject.transform.localScale = defaultScale;
            lbConfirm.text = L.DIALOG_5;
            // Hours are dropped by % 3600. For example, remain 125 gives 125 / 60 = 2 and 125 % 60
            // = 5, shown as "02：05".
            lbRemainTime.text = string.Format("{0}：{1}", (remain % 3600 / 60).ToString("D2"), (remain % 60).ToString("D2"));
        }
        else
        {
            // In the claim state the info text is cleared and the close button comes back.
            lbInfo.text = string.Empty;
            btnClose.gameObject.SetActive(true);
            Vector3 defaultScale = new Vector3(128, btnConfirm.transform.localScale.y, btnConfirm.transform.localScale.z);
            btnConfirm.gameObject.transform.localScale = defaultScale;
            lbConfirm.text = L.OnlineRewardDIALOG_4;
            lbRemainTime.text = L.OnlineRewardDIALOG_5;
        }
    }

    void StartAnimation()
    {
        content.transform.localScale = new Vector3(0.1f, 0.1f, 1);
        content.transform.position = startPos.position;
        // The first path point becomes the caller's transform, so the tween flies in from
        // startPos. This needs a non-null pos.
        path[0] = startPos;
        iTween.MoveTo(content, iTween.Hash("path", path, "easeType", iTween.EaseType.easeInOutSine, "time", 0.7f));
        iTween.ScaleTo(content, iTween.Hash(
            "scale", new Vector3(1, 1, 1),
            "easeType", iTween.EaseType.easeInExpo, "time", 0.7f
            ));
    }

    void EndAnimation()
    {
    }

    /// <summary>
    /// Sends the same claim command as ShowFrame, then closes through OnClose.
    /// </summary>
    void OnConfirm(GameObject sender)
    {
        CmdGetOnlineBonus.Go(0);
        OnClose(null);
    }

    void OnClose(GameObject sender)
    {
        SoundPlay.Play("ef_btn_001");
        Destroy(gameObject);
    }
}
