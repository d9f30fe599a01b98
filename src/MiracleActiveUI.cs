/*
 * Screen for activating a miracle: it shows fixed localized texts and a cooldown countdown, greys
 * the activate button while time remains, and sends the activation command on click. The server's
 * notification message then triggers a reward dialog, and confirming that dialog opens MiracleUI2
 * for the same id and destroys this screen. The info panel is built in a deferred Awake callback,
 * and the message hook registered in Start is removed in OnDestroy under the same key.
 */
using UnityEngine;
using System.IO;
using Logic;
using LPCValue = Logic.LPC.LPCValue;
using LPCArray = Logic.LPC.LPCArray;
using LPCMapping = Logic.LPC.LPCMapping;
using LPCValueFactory = Logic.LPC.LPCValueFactory;
using CmdMiracle = Logic.Operation.CmdActiviteMiracle;

public class MiracleActiveUI : MonoBehaviour {
    ScrollInfoPanel infoPanel;
    public Texture iconMoney, iconFaith, iconReturn;
    public UILabel lbGodName, lbGodName1, lbGodName2, lbBuff1, lbBuff2, lbSkill, lbDamager, lbEffect, lbTarget, lbTimeTitle, lbTime;
    public CButton btnActive;

    void Awake()
    {
        // Panel creation is deferred through Scheduler.Call; SetInfo later writes into infoPanel,
        // so it expects this callback to have run first.
        Scheduler.Call(delegate() 
        {
            var prefab = ResourceLoader<GameObject, DefaultParser>.RawObject("prefabs/InfoPanel");
            var go = GameObjectLoader.InstantiateLayer(prefab, transform.FindChild("Panel"));

            infoPanel = go.GetComponent<ScrollInfoPanel>();
            infoPanel.AddAttribInfo("money", iconMoney);
            infoPanel.AddAttribInfo("faith", iconFaith);
            infoPanel.AddButton(iconReturn, OnReturnClick);
        });
    }

    void Start()
    {
               
        // The hook key combines the instance id with a suffix so each instance registers its own
        // entry; OnDestroy must build the identical string.
        MsgM.RegisterDoneHook("MSG_NOTIFY_ACTIVITE_MIRACLE", gameObject.GetInstanceID().ToString() + "miracle_id", (string cmd, LPCValue para) =>
            {
                OnActiviteMiracle();
            });

        btnActive.ClickHandler += OnActiviteClick;
        ShowFrame();
    }

    void OnDestroy()
    {
        MsgM.RemoveDoneHook("MSG_NOTIFY_ACTIVITE_MIRACLE", gameObject.GetInstanceID().ToString() + "miracle_id");
    }

    public static void Show()
    {
        ResourceCtr.DownLoad("prefabs/MiracleActive/ui_MiracleActive", FullScreenHardPoint.instance.gameObject, ResourceCtr.PRIORITY.HIGHT);
    }

    void ShowFrame()
    {
        SetInfo();
        SetRemainTime();
    }

    void SetInfo()
    {
        lbGodName.text = L.MiracleActive_10;
        lbGodName1.text = L.MiracleActive_11;
        lbGodName2.text = L.MiracleActive_12;
        lbBuff1.text = L.MiracleActive_13;
        lbBuff2.text = L.MiracleActive_14;
        lbSkill.text = L.MiracleActive_15;
        lbDamager.text = L.MiracleActive_16;
        lbEffect.text = L.MiracleActive_17;
        lbTarget.text = L.MiracleActive_18;
        infoPanel.UpdateText(L.MiracleActive_7);
    }

    void SetRemainTime()
    {
        if (MiracleActiveManager.GetRemainTime() > 0)
        {
            lbTimeTitle.text = L.MiracleActive_19;
            GrayCtr.StartGray(btnActive.gameObject);
        }
        // Ticks start at once and repeat every second; the cooldown title is set only when time
        // remains, and the zero case is handled by the first tick.
        InvokeRepeating("UpdateRemainTime", 0, 1);
    }

    void UpdateRemainTime()
    {
        int leftTime = MiracleActiveManager.GetRemainTime();
        if (leftTime <= 0)
        {
            CancelInvoke("UpdateRemainTime");
            lbTimeTitle.text = L.MiracleActive_20;
            lbTime.text = string.Empty;
            GrayCtr.StopGray(btnActive.gameObject);
            return;
        }

        // Remaining seconds are split into hours, minutes and seconds, e.g. 3725 gives 01, 02, 05;
        // hours are not wrapped, so 90000 gives 25.
        lbTime.text = string.Format(L.MiracleActive_21, (leftTime / 3600).ToString("D2"), (leftTime % 3600 / 60).ToString("D2"), (leftTime % 60).ToString("D2"));
    }

    void OnActiviteClick(GameObject sender)
    {
        // A grey button means the cooldown is still running, so the click is ignored.
        if (GrayCtr.IsGray(btnActive.gameObject))
            return;
        CmdMiracle.Go(MiracleActiveManager.miracleId);
    }

    void OnReturnClick(int index)
    {
        Destroy(gameObject);
    }

    void OnActiviteMiracle()
    {
        // Builds the three rows the reward dialog reads: a god row ranked by miracleId, a plain
        // text row and a title row.
        LPCValue tableArr = LPCValueFactory.CreateArray();

        LPCValue godInfo = LPCValueFactory.CreateMapping();        
        godInfo.AsMapping.Add("bonus_type", LPCValueFactory.Create("god"));        
        godInfo.AsMapping.Add("rank", LPCValueFactory.Create(MiracleActiveManager.miracleId));
        tableArr.AsArray.Add(godInfo);

        LPCValue txtInfo1 = LPCValueFactory.CreateMapping();
        txtInfo1.AsMapping.Add("bonus_type", LPCValueFactory.Create("other"));
        txtInfo1.AsMapping.Add("content", LPCValueFactory.Create(L.MiracleActive_8));
        tableArr.AsArray.Add(txtInfo1);

        LPCValue txtInfo2 = LPCValueFactory.CreateMapping();
        txtInfo2.AsMapping.Add("bonus_type", LPCValueFactory.Create("title"));
        txtInfo2.AsMapping.Add("content", LPCValueFactory.Create(L.MiracleActive_9));
        tableArr.AsArray.Add(txtInfo2);

        RewardDialog.confirmBtnClicked += OnConfirmHandler;
        RewardDialog.ShowReward(tableArr);
    }

    void OnConfirmHandler(GameObject sender)
    {
        // Unsubscribing before destroying keeps the static event from calling this destroyed
        // instance on later dialogs.
        RewardDialog.confirmBtnClicked -= OnConfirmHandler;
        MiracleUI2.Open(MiracleActiveManager.miracleId);
        Destroy(gameObject);
    }
}
