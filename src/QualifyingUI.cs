/*
 * Runs the qualifying screen: it shows titles and a countdown, switches the join button by time
 * step and sign-up round, and lists reward entries in a grid tied to an info panel. Awake defers
 * all setup to Scheduler.Call. That setup builds the panel and buttons, fills the reward list,
 * requests bonus info and hooks the bonus message under this object's instance id, which OnDestroy
 * later unhooks. Two named coroutines then poll every 500 ms, one for QualifyingM time-step
 * changes and one for sign-up round changes, and each refreshes only the parts that changed.
 * Reward rows live in a reusable pool that InitReward grows and hides as needed.
 */
using System;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Logic;
using Logic.LPC;
using static Logic.Operation;

public class QualifyingUI : MonoBehaviour {
    public UILabel title1;
    public UILabel title2;
    public UILabel title3;
    public GameObject joinBtn;	
    public Texture returnBtn;
    public Texture jigsawBtn;
    public Texture rewardBtn;
    public UIGrid grid;
    public GameObject itemPrefab;
    /// <summary>
    /// Pool of reward rows that InitReward only ever grows; rows beyond the current reward count
    /// are hidden, not destroyed.
    /// </summary>
    public List<ActivityItem> items = new List<ActivityItem>();
    [HideInInspector]
    private ScrollInfoPanel infoPanel;
    [HideInInspector]
    private ActivityItem selectedItem;

    void Awake() 
    {
        // Everything below runs inside the Scheduler.Call callback, so singleton, infoPanel and
        // the hooks exist only once that callback has run.
        Scheduler.Call(() => 
        {
            singleton = this;            
            GameObject prefab = ResourceLoader<GameObject, DefaultParser>.RawObject("prefabs/InfoPanel");        
            GameObject go = GameObjectLoader.InstantiateLayer(prefab, transform.FindChild("Panel"));
            infoPanel = go.GetComponent<ScrollInfoPanel>();
            // SetButton uses infoPanel, so it must follow the panel lookup above.
            SetButton();
            
            joinBtn.GetComponent<CButton>().ClickHandler += OnJoinClick;
            
            InitReward();
            //请求奖励
            CmdQualifyQueryBonus.Go();
            //监听奖励消息
            Logic.MsgM.RegisterDoneHook("MSG_QUALIFY_BONUS_INFO", gameObject.GetInstanceID().ToString(), (string cmd, LPCValue para) =>
            {
                this.SetButton();
                InitReward();
            });

            title2.text = "[e4751b]" + L.Qualifying_6 + QualifyingM.fighterType;

            // Stopping the named coroutine before dispatching keeps at most one loop per name
            // running, even if another instance started one.
            Coroutine.Stop("QualifyingUI_SetTitleAndTime");
            Coroutine.DispatchService(_UpdateTimeAndListenStep(), gameObject, null, "QualifyingUI_SetTitleAndTime");

            Coroutine.Stop("QualifyingUI_SetSignUp");
            Coroutine.DispatchService(_UpdateSignUp(), gameObject, null, "QualifyingUI_SetSignUp");            
        });
    }
    /// <summary>
    /// Called by the time loop whenever the step changes. In Rest or End it also starts an unnamed
    /// bonus-query retry.
    /// </summary>
    private void ChangeStep() {
        ChangeFirstDesc();
        ChangeJoinBtnDesc();
        if (QualifyingM.GetTimeStep() == QualifyingTimeStep.Rest || QualifyingM.GetTimeStep() == QualifyingTimeStep.End) {
            Coroutine.DispatchService(_QueryBonus(), gameObject, null, string.Empty);
        }
    }
    /// <summary>
    /// Retries the bonus query up to twice, after 2 s and then 3 s more, and stops as soon as
    /// CanGetReward reports true. If the first retry's reply makes a reward available, the second
    /// query is skipped.
    /// </summary>
    private IEnumerator _QueryBonus() {
        yield return new WaitForMSeconds(2000);
        if (QualifyingM.CanGetReward()) 
            yield break;
        CmdQualifyQueryBonus.Go();
        yield return new WaitForMSeconds(3000);
        if (QualifyingM.CanGetReward())
            yield break;        
        CmdQualifyQueryBonus.Go();
    }
    private void ChangeFirstDesc() {
        QualifyingTimeStep step = QualifyingM.GetTimeStep();
        switch (step) { 
            case QualifyingTimeStep.SignUp:
                title1.text = "[ffc75a]" + L.Qualifying_3;
                break;
            case QualifyingTimeStep.Round1:
            case QualifyingTimeStep.Round2:
                title1.text = "[ffc75a]" + L.Qualifying_4;
                break;
            case QualifyingTimeStep.Rest:
                title1.text = "[ffc75a]" + L.Qualifying_5;
                break;
            case QualifyingTimeStep.End:
                title1.text = "[ffc75a]" + L.Qualifying_10;
                break;
        }        
    }
    /// <summary>
    /// Chooses the button's visibility, label and gray state from the step and signUpRound. For
    /// example, in Round1 with signUpRound 1 it shows Qualifying_2 ungrayed, with 2 it shows
    /// Qualifying_12 grayed, and with 0 it shows Qualifying_9 ungrayed.
    /// </summary>
    private void ChangeJoinBtnDesc() {
        QualifyingTimeStep step = QualifyingM.GetTimeStep();
        int signUpRound = QualifyingM.signUpRound;
        switch (step) { 
            case QualifyingTimeStep.SignUp:
                joinBtn.SetActive(true);
                U3DUtil.FindChild(joinBtn, "Label").GetComponent<UILabel>().text = signUpRound == 1 ? L.Qualifying_12 : L.Qualifying_9;
                GrayCtr.SetGrayType(joinBtn, signUpRound == 1);
                break;
            case QualifyingTimeStep.Round1:
                joinBtn.SetActive(true);
                if (signUpRound == 1) {
                    U3DUtil.FindChild(joinBtn, "Label").GetComponent<UILabel>().text = L.Qualifying_2;
                    GrayCtr.StopGray(joinBtn);
                }
                else {
                    U3DUtil.FindChild(joinBtn, "Label").GetComponent<UILabel>().text = signUpRound == 2 ? L.Qualifying_12 : L.Qualifying_9;
                    GrayCtr.SetGrayType(joinBtn, signUpRound == 2);
                }                
                break;
            case QualifyingTimeStep.Rest:
                if (signUpRound != 0)
                    joinBtn.SetActive(false);
                else {
                    U3DUtil.FindChild(joinBtn, "Label").GetComponent<UILabel>().text = L.Qualifying_9;
                    joinBtn.SetActive(true);
                    GrayCtr.StopGray(joinBtn);
                }                    
                break;
            case QualifyingTimeStep.Round2:
                U3DUtil.FindChild(joinBtn, "Label").GetComponent<UILabel>().text = L.Qualifying_2;
                // In Round2 the button is shown only when signUpRound is nonzero.
                joinBtn.SetActive(signUpRound == 0 ? false : true);
                break;
            case QualifyingTimeStep.End:
                joinBtn.SetActive(false);
                break;
        }
    }

    /// <summary>
    /// step starts as None, so the first pass runs ChangeStep unless GetTimeStep itself returns
    /// None. Each countdown is the target time minus Communicate.ServerTime, recomputed every 500
    /// ms.
    /// </summary>
    IEnumerator _UpdateTimeAndListenStep()
    {
        QualifyingTimeStep step = QualifyingTimeStep.None;
        while (true) { 
            //监听状态改变
            if (step != QualifyingM.GetTimeStep()) {
                ChangeStep();
                // The step is read again after ChangeStep, and the countdown switch below uses
                // that value.
                step = QualifyingM.GetTimeStep();
            }

            switch (step)
            {
                case QualifyingTimeStep.SignUp:
                    title3.text = "[e4751b]" + L.Qualifying_7 + GameUtil.GetTimeDesc(QualifyingM.round1StartTime - Communicate.ServerTime);
                    break;
                case QualifyingTimeStep.Round1:
                    title3.text = "[e4751b]" + L.Qualifying_8 + GameUtil.GetTimeDesc(QualifyingM.round1EndTime - Communicate.ServerTime);
                    break;
                case QualifyingTimeStep.Rest:
                    title3.text = "[e4751b]" + L.Qualifying_7 + GameUtil.GetTimeDesc(QualifyingM.round2StartTime - Communicate.ServerTime);
                    break;
                case QualifyingTimeStep.Round2:
                    title3.text = "[e4751b]" + L.Qualifying_8 + GameUtil.GetTimeDesc(QualifyingM.round2EndTime - Communicate.ServerTime);
                    break;
                case QualifyingTimeStep.End:
                    title3.text = "[e4751b]" + L.Qualifying_11;
                    break;
            }
            yield return new WaitForMSeconds(500);
        }
    }
    /// <summary>
    /// The baseline is the round at coroutine start, so only later changes refresh the button. Only
    /// a change from 0 to 2 also shows a message with the weekday and time of round 2's start.
    /// </summary>
    private IEnumerator _UpdateSignUp()
    {
        int signUpRound = QualifyingM.signUpRound;
        while (true) {
            //监听状态改变
            if (signUpRound != QualifyingM.signUpRound) {
                ChangeJoinBtnDesc();
                if (signUpRound == 0 && QualifyingM.signUpRound == 2) {
                    DateTime time = GameUtil.GetServerTime(QualifyingM.round2StartTime);
                    // The time format uses a full-width colon as a literal separator.
                    MessageM.ShowMessage(string.Format(L.Qualifying_13, GameUtil.GetWeekStr(QualifyingM.round2StartTime), time.ToString("HH：mm")));
                }
                signUpRound = QualifyingM.signUpRound;                
            }  
            yield return new WaitForMSeconds(500);
        }
    }

    /// <summary>
    /// Rebuilds the panel buttons from scratch each time, so repeated calls after bonus messages do
    /// not pile up buttons. The reward button is added only when a reward can be fetched.
    /// </summary>
    private void SetButton()
    {
        infoPanel.ClearButton();
        infoPanel.AddButton(returnBtn, new ScrollInfoPanel.ButtonClickCallBack(OnReturnClick));
        //拼图
        infoPanel.AddButton(jigsawBtn, index => 
        {
            JigsawActivityDialog.Show(JigsawActivityType.Qualify);
        });
        //领奖
        if (QualifyingM.CanGetReward()) {
            infoPanel.AddButton(rewardBtn, index => CmdQualifyFetchBonus.Go());
            //特效
            EffectHintTool.Get(infoPanel.GetButton(2)).AttachEffect("EffectPrefabs/ef_ui_008_1", infoPanel.GetButton(2).transform, new Vector3(-162.5f, 49.5f, 0));
        }

    }
    void OnDestroy() {
        Logic.MsgM.RemoveDoneHook("MSG_QUALIFY_BONUS_INFO", gameObject.GetInstanceID().ToString()); 
    }

    public static QualifyingUI singleton;
    /// <summary>
    /// Hides the world map and queues the screen prefab under the full-screen anchor. singleton is
    /// assigned later, when the loaded object's Awake callback runs.
    /// </summary>
    public static void Show() 
    {
        WorldMapControl.Hide(false);
        ResourceCtr.DownLoad("prefabs/Qualifying/ui_QualifyingUI", FullScreenHardPoint.instance.gameObject, ResourceCtr.PRIORITY.HIGHT);
    }

    /// <summary>
    /// Sets WorldMapControl.lastIndex to 4 before showing the map, then destroys this object, which
    /// runs OnDestroy and drops the message hook.
    /// </summary>
    private void OnReturnClick(int index) 
    {
        WorldMapControl.lastIndex = 4;
        WorldMapControl.Show();
        Destroy(gameObject);
    }

	/// <summary>
	/// A click acts only when the step and round allow it: it signs up when signUpRound is 0 in
	/// SignUp, Round1 or Rest, and enters in Round1 with round 1 or in Round2 with any nonzero
	/// round. If the player is inside an instance or task instance, a teleport command is sent
	/// before the enter command. End has no case, so the click does nothing then.
	/// </summary>
	private void OnJoinClick(GameObject ob)
    {
        int signUpRound = QualifyingM.signUpRound;
        switch (QualifyingM.GetTimeStep()) { 
            case QualifyingTimeStep.SignUp:
                if (signUpRound == 0)
                    CmdQualifySignIn.Go();
                break;
            case QualifyingTimeStep.Round1:
                if (signUpRound == 1) {
                    if (InstanceM.IsInInstance() || TaskInstanceM.IsInTaskInstance()) 
                        CmdInstanceTeleport.Go();
                    CmdQualifyEnter.Go();
                }                    
                else if(signUpRound == 0)
                    CmdQualifySignIn.Go();
                break;
            case QualifyingTimeStep.Rest:
                if (signUpRound == 0)
                    CmdQualifySignIn.Go();
                break;
            case QualifyingTimeStep.Round2:
                if (signUpRound == 0)
                    break;
                if (InstanceM.IsInInstance() || TaskInstanceM.IsInTaskInstance())
                    CmdInstanceTeleport.Go();
                CmdQualifyEnter.Go();                
                break;
        }        
    }
    /// <summary>
    /// Builds the reward descriptions with a script formula and lays them out. With a fetchable
    /// reward it passes rank, group_order, count and pet data. Otherwise it passes the user's
    /// qualifying level, the needed level and a pet entry.
    /// </summary>
    private void InitReward() {
        LPCValue rewardValue = LPCValueFactory.Create();
        if (QualifyingM.CanGetReward()) {
            int pet_id = 0;            
            int color = 0;
            int level = 0;
            bool hasPet = false;
            List<int> classIds = new List<int>();
            // Without a pet_id key, the formula receives pet_id 0, hasPet false, color 0 and level
            // 0. With the key, ownership is checked against the class ids carried in baggage page
            // 2.
            if (QualifyingM.bonusInfo.AsMapping.ContainsKey("pet_id")) {
                pet_id = QualifyingM.bonusInfo.AsMapping["pet_id"].AsInt;
                int pageSize = ME.user.baggage.GetPageSize(2);
                for (int i = 0; i < pageSize; i++) {
                    string key = GameUtil.MakePos(2, i);
                    Property p = ME.user.baggage.GetCarryByPos(key);
                    if (p != null) {
                        classIds.Add(p.GetClassID());
                    }
                }
                // A positive pet_id is resolved through the pet config to a class_id, which gives
                // ownership, color and monster level. If pet_id is 0 or less, fixed values are
                // passed instead with hasPet true.
                if (pet_id > 0) {
                    IRow configIRow = GameConfig_ios_pet.instance.FindByKey("id", pet_id);
                    int class_id = configIRow.Query<int>("class_id");
                    hasPet = classIds.Contains(class_id);
                    color = configIRow.Query<int>("color");
                    level = GameConfig_monster.instance.FindByKey("class_id", class_id).Query<int>("level");
                }
                else {
                    hasPet = true;
                    color = 194;
                    level = 10;
                }
            }
            LPCValue value = QualifyingM.bonusInfo;
            rewardValue = ScriptM.Formula<LPCValue>("CALC_QUALIFY_REWARD_DESC", value.AsMapping["rank"].AsInt, value.AsMapping["group_order"].AsInt, value.AsMapping["count"].AsInt, pet_id, hasPet, color, level);
        }
        else {
            // petList is indexed by the user's qualifying level, so it needs an entry at that
            // index.
            rewardValue = ScriptM.Formula<LPCValue>("CALC_QUALIFY_DESC", QualifyingM.GetUserQLevel(), QualifyingM.GetUserQLevelStr(), QualifyingM.needLevel, QualifyingM.GetQualityNameByLevel(QualifyingM.needLevel), QualifyingM.petList.AsArray[QualifyingM.GetUserQLevel()].AsInt);
        }
        
        // Reuses pooled rows and instantiates only the shortfall. For example, 5 entries with 3
        // pooled rows creates 2 new rows wired to ItemSelected, while 2 entries with 3 rows fills
        // 2 and hides the third.
        for (int i = 0; i < rewardValue.AsArray.Count; i++) {
            if (items.Count <= i) {
                GameObject go = GameObjectLoader.InstantiateLayer(itemPrefab, grid.transform);
                ActivityItem item = go.GetComponent<ActivityItem>();
                item.itemSelected += ItemSelected;
                items.Add(item);
            }
            items[i].gameObject.SetActive(true);
            items[i].SetItem(rewardValue.AsArray[i]);

            
        }
        for (int i = rewardValue.AsArray.Count; i < items.Count; i++) {
            items[i].gameObject.SetActive(false);
        }
        Debug.Log("v.AsArray.Count = " + rewardValue.AsArray.Count + ", items.Count = " + items.Count);
        // Selects the first row so the info panel shows its desc; the selection is reset on every
        // rebuild.
        ItemSelected(items[0]);
        grid.Reposition();
    }
    /// <summary>
    /// Deselects the previous row before marking the new one. Passing null leaves nothing selected
    /// and clears the panel text.
    /// </summary>
    private void ItemSelected(ActivityItem item) {
        if (selectedItem != null) {
            selectedItem.SetSelected(false);
        }
        selectedItem = item;
        if (item != null) {
            selectedItem.SetSelected(true);
            infoPanel.UpdateText(item.data.AsMapping["desc"].AsString);
        }
        else {
            infoPanel.UpdateText(string.Empty);
        }
    }
}
