/*
 * One seven-day-task row. SetData fills in the task name and finished state, plus a go-to button
 * that is greyed unless the task is active and its day is shown. Clicking the row selects it
 * through a static selectedItem and shows, in SevenDaysTaskUI's info panel, a description computed
 * by a script formula. Clicking the button runs GoToTaskPos. That method checks the day and the
 * task's activity again, then, by task ID, opens the main line, skill, baggage, arena or abyss
 * views, or calls GoToTarget. GoToTarget opens a full-screen prefab from TaskNames and applies
 * per-task setup.
 */
using System.Collections.Generic;
using UnityEngine;
using Logic;

public class SDTGroupItem : MonoBehaviour
{
    public CButton gotoBtn;
    public UILabel btnName;
    public UILabel groupName;

    public static SDTGroupItem selectedItem;
    /// <summary>
    /// Stored by SetData and read later by the click handlers.
    /// </summary>
    int taskID;
    int day;
    public GameObject selectedOb;

    /// <summary>
    /// 任务序号对应的任务名
    /// </summary>
    public static Dictionary<int, string> TaskNames = new Dictionary<int, string>()
        {                
            {6,"miracle/Miracle2"},
            {7,"Group/Group"},
            {8,"AlliesGamble/AlliesGambleUI"},
            {11,"newPetRecruit/PetRecruitUI"},
            {12,"Group/Group"},
            {13,"lineage/Lineage"},
            {14,"lineage/Lineage"},
            {15,"Tournament/TournamentUI"},
            {16,"miracle/Miracle2"},
            {17,"newPetRecruit/PetRecruitUI"},
            {23,"lineage/Lineage"},
            {24,"Group/Group"},
            {25,"pathing/WorldMapUI"},
            {27,"miracle/Miracle2"}
        };

    /// <summary>
    /// 设置具体任务数据，包括任务名称，跳转按钮
    /// </summary>
    /// <param name="name"></param>
    /// <param name="taskId"></param>
    /// <param name="day"></param>
    public void SetData(string name, int taskId, int day)
    {
        this.taskID = taskId;
        this.day = day;
        bool isFinish = ActivityM.IsTheTaskFinish(taskId);
        if (groupName != null)
        {
            groupName.text = "[ffc75a]" + name;
        }

        if (gotoBtn != null)
        {
            gotoBtn.gameObject.SetActive(!isFinish);
        }

        if (btnName != null)
        {
            // A finished task shows the first label text. Otherwise the second text is shown in
            // one colour when the task is active and its day is shown, and in a grey tone when
            // not.
            btnName.text = isFinish ? "[b6ff83]" + L.SDTGroupItem_1 : (ActivityM.IsTheTaskActive(taskID) && ActivityM.EnableShowDay(day) ? "[ffc75a]" : "[8e8e8e]") + L.SDTGroupItem_2;
        }

        if (gotoBtn != null)
        {
            gotoBtn.ClickHandler += sender => GoToTaskPos();

            // Greying changes only the look; the handler still runs, and GoToTaskPos then shows a
            // message giving the reason.
            if (ActivityM.EnableShowDay(day) && ActivityM.IsTheTaskActive(taskID))
            {
                GrayCtr.StopGray(gotoBtn.gameObject);
            }
            else
            {
                GrayCtr.StartGray(gotoBtn.gameObject);
            }
        }
    }

    void OnClick()
    {
        SoundPlay.Play("ef_btn_011",false,false,SoundPlay.SoundPlayMode.INTERRUPT);
        SetSelected(true);
    }
    public void SetSelected(bool selected)
    {
        if (selected)
        {
            if (selectedItem != null)
            {
                selectedItem.SetSelected(false);
            }
            selectedItem = this;

            // The description comes from the script formula, with the task ID as its only
            // argument.
            string info = ScriptM.Formula<string>("CALC_SEVENDAYSTASK_DESC",new object[]{taskID});
            SevenDaysTaskUI.singleton.infoPanel.UpdateText(info);
        }
        selectedOb.SetActive(selected);
    }

    /// <summary>
    /// 前往任务对应的跳转点
    /// </summary>
    void GoToTaskPos()
    {
        // The day is checked before activity, so a task whose day is not shown gets the first
        // message even if it is active.
        if (!ActivityM.EnableShowDay(day))
        {
            MessageM.ShowMessage(L.SDTGroupItem_4);
            return;
        }
        if (!ActivityM.IsTheTaskActive(taskID))
        {
            MessageM.ShowMessage(L.SDTGroupItem_5);
            return;
        }

        // Directly handled IDs open views without using TaskNames; IDs routed to GoToTarget must
        // be in TaskNames; any other ID does nothing.
        switch (taskID)
        {
            case 1:
                OpenMainLine();
                break;
            case 2:
                OpenSkillPanel(false);
                break;
            case 3:
                OpenBaggageUI();
                break;
            case 4:
                OpenBaggageUI();
                break;
            case 5:
                OpenAernaUI();
                break;
            case 6:
				GoToTarget(6);//fantasy
                break;
            case 7:
				GoToTarget(7);//group
                break;
            case 8:
				GoToTarget(8);
                break;
            case 9:
                OpenMainLine();
                break;
            case 10:
                OpenAbyss();
                break;
            case 11:
				GoToTarget(11);//ecspet
                break;
            case 12:
				GoToTarget(12);//group
                break;
            case 13:
				GoToTarget(13);//family
                break;
            case 14:
				GoToTarget(14);//family
                break;
            case 15:
				GoToTarget(15);//tourn
                break;
            case 16:
				GoToTarget(16);//fantasy
                break;
            case 17:
				GoToTarget(17);//ecspet
                break;
            case 18:
                OpenBaggageUI();
                break;
            case 19:
                OpenMainLine();
                break;
            case 20:
                OpenBaggageUI();
                break;
            case 21:
                OpenAbyss();
                break;
            case 22:
                OpenSkillPanel(true);
                break;
            case 23:
				GoToTarget(23);//family
                break;
            case 24:
				GoToTarget(24);//family group
                break;
            case 25:
                GoToTarget(25);//worldmap
                break;
            case 26:
                OpenBaggageUI();//gem
                break;
            case 27:
				GoToTarget(27);//icebattle fantasy
                break;
            case 28:
                OpenBaggageUI();//eq
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// 传任务序号跳转任务指定的页面
    /// </summary>
    /// <param name="taskId"></param>
    public void GoToTarget(int taskId)
    {
        // Returns without action for ID 0, a day not shown, an inactive or finished task, or an ID
        // missing from TaskNames.
        if (taskId == 0 || !ActivityM.EnableShowDay(day) || !ActivityM.IsTheTaskActive(taskId) || ActivityM.IsTheTaskFinish(taskId))
        {
            return;
        }

        if (!TaskNames.ContainsKey(taskId))
        {
            return;
        }

        // Task 8 falls back to task 7's prefab when GetGangRelations returns null.
        if (taskId == 8 && GroupM.GetGangRelations() == null)
        {
            taskId = 7;
        }

        string path = string.Format("prefabs/{0}", TaskNames[taskId]);
        // In the open callback the seven-day UI is destroyed before the prefab is instantiated
        // under FullScreenHardPoint, and the follow-up setup runs only if instantiation returned
        // an object.
        FullScreenUICtr.Open(path, delegate(GameObject prefab)
        {
            var root = FullScreenHardPoint.instance.gameObject;
            if (SevenDaysTaskUI.singleton != null)
            {
                Destroy(SevenDaysTaskUI.singleton.gameObject);
            }
            var ob = GameObjectLoader.Instantiate(prefab, root.transform);
            if (ob != null)
            {
                // Tasks 11 and 17 switch the recruit UI's masks to the second button and broadcast
                // OnEcsPetEventHandler. Tasks 13, 14 and 23 show the player selector and record
                // the panel and path in FunctionSelect. Task 25 calls FastEnter(2) on the world
                // map.
                if (taskId == 11 || taskId == 17)
                {
                    if (RecruitedPetUI.instance != null)
                    {
                        U3DUtil.FindChild(RecruitedPetUI.instance.NormalBtn.gameObject, "遮罩").SetActive(false);
                        U3DUtil.FindChild(RecruitedPetUI.instance.EcsBtn.gameObject, "遮罩").SetActive(true);
                        UIRoot.Broadcast("OnEcsPetEventHandler", RecruitedPetUI.instance);
                    }
                }
                else if (taskId == 13 || taskId == 14 || taskId == 23)
                {
                    if (PlayerSelector.singleton != null)
                    {
                        PlayerSelector.singleton.Show();
                        FunctionSelect.CurrPanel = ob;
                        FunctionSelect.selectedPath = path;
                    }
                }
                else if (taskId == 25)
                {
                    if (WorldMapControl.singleton != null)
                    {
                        WorldMapControl.singleton.FastEnter(2);
                    }
                }
            }
        });
    }

    /// <summary>
    /// Clears the seven-day info panel's buttons, then picks the chapter from the user's
    /// mainline_cp when that is a string, or a fixed default otherwise. It shows the world map
    /// first if needed, so enterMapName can be set before InstancePanel2 opens.
    /// </summary>
    private static void OpenMainLine()
    {
        if (SevenDaysTaskUI.singleton != null)
        {
            SevenDaysTaskUI.singleton.infoPanel.ClearButton();
        }

        var instanceName = "AmazonCanyon";
        var mainlinePointer = Logic.ME.user.Query("mainline_cp");
        if (mainlinePointer != null && mainlinePointer.IsString)
        {
            instanceName = InstanceM.GetChapterByInstanceName(mainlinePointer.AsString);
        }
        WorldMapControl.lastInstance = instanceName;
        if (WorldMapControl.singleton == null)
        {
            WorldMapControl.Show();
        }
        if (WorldMapControl.singleton != null)
        {
            WorldMapControl.singleton.enterMapName = instanceName;
        }
        InstancePanel2.Show(instanceName, InstanceM.InstanceType.NORMAL);
    }

    /// <summary>
    /// For pets the rid is the first entry among the carried items on baggage page 2, falling back
    /// to the player's rid when there is none; the selector and the panel are then pointed at that
    /// rid.
    /// </summary>
    private void OpenSkillPanel(bool isPet)
    {
        FullScreenUICtr.Open("prefabs/SkillPanel/SkillPanel", prefab =>
        {
            if (FunctionSelect.singleton != null && PlayerSelector.singleton != null)
            {
                FunctionSelect.singleton.gameObject.SetActive(true);
                PlayerSelector.singleton.Show();
            }
            FullScreenHardPoint.Attack(prefab);
            if (SkillPanelController.singleton != null)
            {
                string selectedRid = string.Empty;
                if (isPet)
                {
                    foreach (var item in Logic.ME.user.baggage.GetPageCarry(2).Values)
                    {
                        selectedRid = item.GetRid();
                        break;
                    }
                    if (string.IsNullOrEmpty(selectedRid))
                    {
                        selectedRid = Logic.ME.GetRid();
                    }
                    SkillTypeSelector.selectedType = SkillPanelType.pet;
                }
                else
                {
                    selectedRid = Logic.ME.GetRid();
                    SkillTypeSelector.selectedType = SkillPanelType.basis;
                }
                PlayerSelector.singleton.selectedRid = selectedRid;
                SkillPanelController.singleton.PlayerChanged(selectedRid);
                PlayerSelector.singleton.SelectRid(selectedRid);
            }
        });
    }

    /// <summary>
    /// The prefab is attached only when both FunctionSelect and PlayerSelector exist.
    /// </summary>
    private void OpenBaggageUI()
    {
        FullScreenUICtr.Open("prefabs/Baggage/Baggage", delegate(GameObject prefab)
        {
            if (FunctionSelect.singleton != null && PlayerSelector.singleton != null)
            {
                FunctionSelect.singleton.gameObject.SetActive(true);
                PlayerSelector.singleton.Show();
                FullScreenHardPoint.Attack(prefab);
            }
        });
    }

    /// <summary>
    /// Starts the arena through a command, then closes the seven-day UI.
    /// </summary>
    private void OpenAernaUI()
    {
        Logic.Operation.CmdStartArena.Go();
        if (SevenDaysTaskUI.singleton != null)
        {
            Destroy(SevenDaysTaskUI.singleton.gameObject);
        }
    }

    /// <summary>
    /// Clears lastInstance before showing the abyss at its current layer.
    /// </summary>
    void OpenAbyss()
    {
        WorldMapControl.lastInstance = string.Empty;
        AbyssAdventure.Show(Logic.AbyssM.CurrLayer);
    }
}
