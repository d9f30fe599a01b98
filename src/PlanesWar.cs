/*
 * Lobby panel for the cross-server war: each frame it rewrites a stage-dependent countdown or
 * schedule text and enables or disables the join button based on the current cross stage and
 * whether the user has signed up. Sign-up is detected by comparing the user's
 * cross_sign_up_version with the group_prepare stage time; that value and the user level are
 * cached in statics refreshed by a dbase trigger registered in Awake and removed in OnDestroy. The
 * join button either sends the sign-up command or opens the cross scene, and the two other buttons
 * open full-screen rules and team views.
 */
using UnityEngine;
using System;

using Logic;
using Operation = Logic.Operation;
using LPCValue = Logic.LPC.LPCValue;
using LPCMapping = Logic.LPC.LPCMapping;
using CrossWarM = Logic.CrossWarM;
public class PlanesWar : MonoBehaviour
{

    public UILabel title;
    public UILabel label1;
    public UILabel label2;
    public UILabel label3;
    public UILabel startTime;
    public GameObject topLeft;
    public GameObject topRight;
    public GameObject teamViewBtnPanel;
    public GameObject joinBtn;
    public GameObject infoBtn;
    public GameObject serverTeamBtn;
    public static PlanesWar instance;

    /// <summary>
    /// Static caches read by the static GetTimeDesc; the trigger refreshes them while an instance
    /// is alive.
    /// </summary>
    private static int cross_sign_up_version;
    private static int level = 0;

    void Awake()
    {
        instance = this;
        // The trigger is keyed by instance id and watches level and cross_sign_up_version; both
        // values are also read right after registering so the statics are current before the first
        // change.
        ME.user.dbase.RegisterTriggerField(gameObject.GetInstanceID().ToString(), new string[] { "level", "cross_sign_up_version" }, new Task(delegate(object para, object[] list) 
            {
                    level = ME.user.QueryAttrib("level");
                    cross_sign_up_version = ME.user.Query<int>("cross_sign_up_version");
                }));


            cross_sign_up_version = ME.user.Query<int>("cross_sign_up_version");
            level = ME.user.QueryAttrib("level");

            InitLabel();

            joinBtn.GetComponent<CButton>().ClickHandler += JoinBtnClicked;
            infoBtn.GetComponent<CButton>().ClickHandler += InfoBtnClicked;
            serverTeamBtn.GetComponent<CButton>().ClickHandler += ServerTeamBtnClicked;

            // The join button starts unclickable until selection is finished; Update re-enables it
            // per stage.
            if (!CrossWarM.IsFinishSelect())
            {
                joinBtn.GetComponent<BoxCollider>().enabled = false;
            }
    }

    void Update()
    {
        if (startTime != null)
        {
            startTime.text = "[ffc75a]" + GetTimeDesc();
        }
        var curStatus = CrossWarM.GetCrossStage();
        if (curStatus == "vote")
        {
            joinBtn.GetComponent<BoxCollider>().enabled = true;
            label1.gameObject.SetActive(false);
        }
        else if (curStatus == "sign_up")
        {
            label1.gameObject.SetActive(true);
            // A stored version equal to the group_prepare time means this user has already signed
            // up for the current round, so joining is blocked.
            if (cross_sign_up_version == CrossWarM.GetCrossStageTime("group_prepare"))
            {
                joinBtn.GetComponent<BoxCollider>().enabled = false;
                label1.text = L.PlanesWar_7;
            }
            else
            {
                joinBtn.GetComponent<BoxCollider>().enabled = true;
                label1.text = L.PlanesWar_6;
            }
        }
        else if (CrossWarM.IsFinishSelect())
        {
            // In this branch the stage is never sign_up or vote, so the check effectively excludes
            // none.
            if (curStatus != "sign_up" && curStatus != "none" && curStatus != "vote")
            {
                teamViewBtnPanel.SetActive(true);
            }
            joinBtn.GetComponent<BoxCollider>().enabled = true;
            label1.gameObject.SetActive(true);
            label1.text = L.PlanesWar_3;
        }
    }

    public static string GetTimeDesc()
    {
        var curStatus = CrossWarM.GetCrossStage();

        // During vote the text gives the weekday and clock time at which sign-up opens.
        if (curStatus == "vote")
        {
            DateTime dt = GameUtil.GetServerTime(CrossWarM.GetCrossStageTime("sign_up"));
            return string.Format(L.CrossWarTeamViewList_13, GameUtil.GetWeekStr(CrossWarM.GetCrossStageTime("sign_up")), dt.ToString("HH：mm"));
        }
        else if (curStatus == "sign_up")
        {
            return L.CrossWarTeamViewList_11 + GetTimeDesc((int)(CrossWarM.GetCrossStageTime("group_prepare") - Communicate.ServerTime));
        }
        else if (curStatus == "group_prepare")
        {
            // In group_prepare, a signed-up user or one with a team counts down to their own
            // group's start; others count down to the final.
            if (cross_sign_up_version == CrossWarM.GetCrossStageTime("group_prepare") || CrossWarM.GetMyTeamData() != null)
            {
                return L.CrossWarTeamViewList_2 + GetTimeDesc((int)(CrossWarM.GetCrossStageTime(CrossWarM.GetMyTeamGroup()) - Communicate.ServerTime));
            }
            else
            {
                return L.CrossWarTeamViewList_6 + GetTimeDesc((int)(CrossWarM.GetCrossStageTime("final") - Communicate.ServerTime));
            }
        }
        else if (CrossWarM.IsGroupStage(curStatus))
        {
            var teamData = CrossWarM.GetMyTeamData();
            if (teamData == null)
                return string.Empty;
            var myTeamType = teamData["type"].AsString;
            var myTeamGroup = teamData["group"].AsString;
            
            // The countdown applies while the team's group is not finished and its position in
            // GroupStep is at or after the current stage; otherwise the text points to
            // final_prepare's weekday and time.
            if (!CrossWarM.IsCrossGroupFinished(myTeamType, myTeamGroup) && CrossWarM.GroupStep.IndexOf(CrossWarM.GetMyTeamGroup()) >= CrossWarM.GroupStep.IndexOf(curStatus))
            {
                if (curStatus == CrossWarM.GetMyTeamGroup())
                {
                    // When the current stage is the team's own group, rest counts down to the
                    // final round's timeout, gaming shows a fixed text, and any other round stage
                    // falls through to an empty string.
                    if (CrossWarM.GetRoundStage(myTeamType) == "rest")
                    {
                        var finalStage = CrossWarM.GetFinalRoundStage(myTeamType);
                        if (null == finalStage)
                            return string.Empty;
                        int secs = finalStage.AsMapping["timeout"].AsInt;
                        return L.CrossWar_2 + GetTimeDesc(secs - Communicate.ServerTime);
                    }
                    else if (CrossWarM.GetRoundStage(myTeamType) == "gaming")
                    {
                        return L.CrossWar_3;
                    }
                }
                else
                {
                    return L.CrossWar_1 + GetTimeDesc((int)(CrossWarM.GetCrossStageTime(CrossWarM.GetMyTeamGroup()) - Communicate.ServerTime));
                }
            }
            else
            {
                DateTime dt = GameUtil.GetServerTime(CrossWarM.GetCrossStageTime("final_prepare"));
                return string.Format(L.CrossWar_11, GameUtil.GetWeekStr(CrossWarM.GetCrossStageTime("final_prepare")), dt.ToString("HH：mm"));
            }
        }
        else
        {
            if (curStatus == "final_prepare")
            {
                return L.CrossWar_12 + GetTimeDesc((int)(CrossWarM.GetCrossStageTime("final") - Communicate.ServerTime));
            }
            else if (curStatus == "final")
            {
                // The final round is looked up by a stage derived from the cached level.
                string era = CrossWarM.GetSafeLevelStage(level);
                if (CrossWarM.GetRoundStage(era) == "rest")
                {
                    // With no team at position 1 yet, the rest period shows a countdown, otherwise
                    // a fixed text.
                    if (CrossWarM.GetFinalTeam(era, 1).Count == 0)
                    {
                        var finalStage = CrossWarM.GetFinalRoundStage(era);
                        if (null == finalStage)
                            return string.Empty;
                        int secs = finalStage.AsMapping["timeout"].AsInt;
                        return L.CrossWarTeamViewList_7 + GetTimeDesc(secs - Communicate.ServerTime);
                    }
                    return L.CrossWarTeamViewList_8;
                }
                else if (CrossWarM.GetRoundStage(era) == "gaming")
                {
                    return L.CrossWarTeamViewList_9;
                }
            }
        }

        return string.Empty;
    }

    private static string GetTimeDesc(int t)
    {
        // Times already passed show all zeros; otherwise 3725 gives hours 01, minutes 02, seconds
        // 05, and hours are not wrapped.
        if (t <= 0) return "00：00：00";
        return string.Format("{0}：{1}：{2}", (t / 3600).ToString("D2"), (t % 3600 / 60).ToString("D2"), (t % 3600 % 60).ToString("D2"));
    }

    void OnDestroy()
    {
        // Removal is deferred and skipped when the user is no longer in game; the key matches the
        // one used in Awake.
        Scheduler.Call(delegate() {
            if (ME.isInGame)
                ME.user.dbase.RemoveTriggerField(gameObject.GetInstanceID().ToString());
        });
    }

    public static void Show(Transform parent)
    {
        ResourceCtr.DownLoad("prefabs/PlanesWar/ui_PlanesWar", delegate(UnityEngine.Object ob)
        {
            // If a panel already exists when the download finishes, no second copy is created.
            if (instance != null)
                return;
            GameObjectLoader.InstantiateLayer(ob as GameObject, parent);
        }, ResourceCtr.PRIORITY.HIGHT, 300);
    }

    public static void Close()
    {
        if (instance != null)
            Destroy(instance.gameObject);
    }

    void InitLabel()
    {
        title.text = L.PlanesWar_2;
        label1.text = L.PlanesWar_3;
        label2.text = L.PlanesWar_4;
        label3.text = L.PlanesWar_5;

        if (!CrossWarM.IsFinishSelect())
        {
            label1.gameObject.SetActive(false);
        }
    }

    void JoinBtnClicked(GameObject sender)
    {
        var curStatus = CrossWarM.GetCrossStage();
        if (curStatus == "sign_up")
        {
            label1.gameObject.SetActive(true);

            // Sign-up is sent only when the user's stored version differs from the group_prepare
            // time, so a repeat click does not sign up again.
            if (ME.user.Query<int>("cross_sign_up_version") != CrossWarM.GetCrossStageTime("group_prepare"))
            {
                Logic.Operation.CmdCrossSignUp.Go();
            }
        }
        else if (ME.user.Query<int>("cross_sign_up_version") == CrossWarM.GetCrossStageTime("group_prepare") 
                || CrossWarM.GetMyTeamData() != null
                || curStatus == "final_prepare"
                || curStatus == "final"
                || curStatus == "final_end")
        {
            CrossWar.isFighting = false;
            CrossWar.inTeam = false;
            // The combat flags are cleared, and a user inside an instance or task instance is
            // teleported out before the cross scene is requested.
            if (InstanceM.IsInInstance() || TaskInstanceM.IsInTaskInstance())
                Logic.Operation.CmdInstanceTeleport.Go();
            Logic.Operation.CmdCrossOpenScene.Go();
        }
        else if (curStatus == "vote")
        {
            MessageM.ShowMessage(L.PlanesWar_11);
        }
        else
        {
            // Any other stage tells the user the weekday of final_prepare.
            MessageM.ShowMessage(string.Format(L.PlanesWar_10, "[b6ff83]", GameUtil.GetWeekStr(CrossWarM.GetCrossStageTime("final_prepare"))));
        }
    }

    void InfoBtnClicked(GameObject sender)
    {
        FullScreenUICtr.Open("prefabs/CrossWar/CrossWarRules", delegate(GameObject prefab)
        {
            var go = GameObject.Find("新界面");
            // An existing CrossWarRules child under the named object stops a duplicate; a new one
            // goes under the full-screen hard point.
            if (U3DUtil.FindChild(go, "CrossWarRules") != null) return;
            go = FullScreenHardPoint.instance.gameObject;
            GameObject o = GameObjectLoader.InstantiateLayer(prefab, go.transform);
        });
    }

    void ServerTeamBtnClicked(GameObject sender)
    {
        FullScreenUICtr.Open("prefabs/CrossWar/CrossWarTeamView", delegate(GameObject prefab)
        {
            var go = GameObject.Find("新界面");
            // Same duplicate check, here for CrossWarTeamView.
            if (U3DUtil.FindChild(go, "CrossWarTeamView") != null) return;
            go = FullScreenHardPoint.instance.gameObject;
            GameObject o = GameObjectLoader.InstantiateLayer(prefab, go.transform);
        });
    }
}
