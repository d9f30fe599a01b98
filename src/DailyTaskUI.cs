/*
 * Drives the daily task screen: a list of daily tasks, a row of activity reward slots, and a
 * shared info panel with return, claim and go-to buttons. Awake builds the panel, title and
 * buttons, then registers for changes to the user's "daily_task" and "daily_activity" fields so
 * both lists refresh whenever the server updates them. Start fills the task list first and the
 * activity slots second. Selecting a task or an activity fills the info text and decides whether
 * the claim button is usable. The selection state (selectedTask, selectedActivity, rewardType) is
 * shared by every method and by the static jump helpers, which also use singleton to tear this
 * screen down before opening another one.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using Logic;
using Logic.LPC;
using Table;
using static Logic.Operation;

/// <summary>
/// 描述：每日任务界面
/// </summary>
public class DailyTaskUI : MonoBehaviour {

    /// <summary>
    /// Assigned inside Awake's scheduled delegate. The static jump helpers use it to destroy this
    /// screen, and they check it for null first.
    /// </summary>
    public static DailyTaskUI singleton;

    public ScrollInfoPanel infoPanel;

    public CommonTitle dailyTaskTitle;
    
    public Texture titleTex;
    /// <summary>
    /// 退出按钮
    /// </summary>
    public Texture returnTex;
    /// <summary>
    /// 前往按钮
    /// </summary>
    public Texture goToTargetIcon;

    /// <summary>
    /// 任务标题
    /// </summary>
    public UILabel typeName;

    /// <summary>
    /// 完成数量
    /// </summary>
    public UILabel typeComplete;

    /// <summary>
    /// 礼物按钮
    /// </summary>
    public Texture rewardTex;
    /// <summary>
    /// The GameObject returned when the claim button is added. It is used as the anchor for the
    /// glow effect that marks a claimable reward.
    /// </summary>
    private GameObject rewardBtn;

    /// <summary>
    /// 任务单体预设
    /// </summary>
    public GameObject taskItemOb;

    /// <summary>
    /// 组件组
    /// </summary>
    public UIGrid grid;

    /// <summary>
    /// 滑动条
    /// </summary>
    public UIScrollBar scrollBar;

	/// <summary>
	/// Preset slots, filled by position in InitActivity. Entries beyond the table's row count
	/// receive SetData(null).
	/// </summary>
	[HideInInspector]
    public List<DailyTaskDetailItem> activityList;
    
    void Awake()
    {
        // All setup runs through Scheduler.Call. The other Unity callbacks in this class are
        // wrapped the same way.
        Scheduler.Call(delegate
        {
            singleton = this;

            //加载信息面板
            GameObject infoOB = ResourceLoader<GameObject, DefaultParser>.RawObject("prefabs/InfoPanel");

            infoOB = GameObjectLoader.InstantiateLayer(infoOB, this.transform.FindChild("Panel"));

            infoPanel = infoOB.GetComponent<ScrollInfoPanel>();

            GameObject backOB = ResourceLoader<GameObject, DefaultParser>.RawObject("prefabs/Background");

            GameObjectLoader.InstantiateLayer(backOB, this.transform.FindChild("Panel"));

            // Buttons are added in the order return, claim, go-to. Elsewhere the claim button is
            // addressed as index 1 and the go-to button as index 2, which matches this order, so
            // reordering these calls changes which button those calls act on.
            infoPanel.AddButton(returnTex, delegate(int index)
            {
                FullScreenUICtr.Close();
            });

            rewardBtn = infoPanel.AddButton(rewardTex, OnRewardClick);

            infoPanel.AddButton(goToTargetIcon, delegate(int index)
            {
                // Reads selectedTask at click time, so it jumps to whichever task was selected
                // most recently.
                GoToTarget(selectedTask);
            });

            //加载标题
            GameObject titleOB = ResourceLoader<GameObject, DefaultParser>.RawObject("prefabs/Title");

            titleOB = GameObjectLoader.InstantiateLayer(titleOB, this.transform.FindChild("Panel"));

            dailyTaskTitle = titleOB.GetComponent<CommonTitle>();

            dailyTaskTitle.icon.mainTexture = titleTex;

			dailyTaskTitle.title.text = Logic.L.DailyTaskUI_1;

			dailyTaskTitle.clue.text = Logic.L.DailyTaskUI_2;

            // The key is this object's instance ID, and OnDestroy removes the trigger with the
            // same key. The callback refreshes activities before tasks.
            Logic.ME.user.dbase.RegisterTriggerField(gameObject.GetInstanceID().ToString(), new string[] { "daily_task", "daily_activity" }, new Task(delegate(object para, object[] list)
            {
                UpdateActivity(null, null);

                UpdateTask(null, null);
            }));
        });
    }

    void OnDestroy()
    {
        Scheduler.Call(delegate
        {
            // The trigger is only removed while the player is still in the game.
            if (Logic.ME.isInGame)
            {
                Logic.ME.user.dbase.RemoveTriggerField(gameObject.GetInstanceID().ToString());
            }
        });
    }

    void Start()
    {
        Scheduler.Call(delegate
        {
            // Tasks are built before activities. InitActivity's call to UpdateActivity can then
            // set the final selection when rewardType is 2.
            InitTask();

            InitActivity();

            Coroutine.DispatchService(HelpDialogUI._Show(this.GetType().ToString(), this.gameObject));
        });
    }

    /// <summary>
    /// 初始化活跃度
    /// </summary>
    private void InitActivity()
    {
        List<IRow> raws = DailyTaskM.GetAllActivity();

        // Slot i gets row i. For example, with 5 slots and 3 activity rows, slots 3 and 4 receive
        // null.
        for (int i = 0; i < activityList.Count; i++)
        {
            DailyTaskDetailItem item = activityList[i];
            if (i < raws.Count)
            {
                item.SetData(raws[i]);
            }
            else
            {
                item.SetData(null);
            }
                
        }
        
        UpdateActivity(null, null);

        // Only in plain view mode (rewardType 0) is the first slot selected by default. This
        // assumes activityList has at least one entry.
        if (rewardType == 0)
        {
            //初始未选中则第一个选中
            activityList[0].SetSelected(true);
        }
    }
    private void UpdateActivity(object para, object[] list)
    {
        foreach (DailyTaskDetailItem item in activityList)
        {
            // A slot with id 0 ends the loop, so every slot after the first empty one is skipped.
            if (item.id == 0)
                break;

            // A slot whose bonus has already been fetched loses its glow and is marked completed.
            if (DailyTaskM.IsActivityBonusFetched(item.id))
            {


                EffectHintTool.Get(item.gameObject).DetachEffect();

                item.SetCompleted(true);

            }

            //如果活跃度满足条件则显示点击特效
            if (DailyTaskM.IsActivityEnough(item.id) && !DailyTaskM.IsActivityBonusFetched(item.id))
            {
                // The glow is shown only while the activity threshold is reached and the bonus has
                // not been claimed.
                EffectHintTool.Get(item.gameObject).AttachEffectAsScale("EffectPrefabs/ef_ui_008_2", item.gameObject.transform, new Vector3(0.5f, 0.5f, 0.5f));
            }

        }

        typeName.text = L.DAILY_TASK_ACTIVITY + DailyTaskM.GetDailyActivity();

        //刚进入奖励界面，选中一个可领取的活跃度
        if (rewardType == 2 && selectedActivity != 0)
        {
            bool found = false;

            foreach (DailyTaskDetailItem item in activityList)
            {
                //在可领取的里面找
                if (item.id != 0 && DailyTaskM.IsActivityEnough(item.id) && !DailyTaskM.IsActivityBonusFetched(item.id))
                {
                    item.SetSelected(true);
                    found = true;
                    break;   
                }
            }

            //没有找到则选中奖励界面的活跃度
            if (!found)
            {
                activityList[selectedActivity-1].SetSelected(true);    
            }
        }
    }

    /// <summary>
    /// 选中一个活跃度
    /// </summary>
    /// <param name="id"></param>
    public void SetActivitySelected(int id)
    {
        //当前选中的活跃度
        selectedActivity = id;
        
        CheckActivityRewardBtn(id);

        List<string> strList = new List<string>();

        int playerLevel = Logic.ME.user.Query<int>("level");

        bool isActivityEnough = DailyTaskM.IsActivityEnough(id);

        bool isActivityBonusFetched = DailyTaskM.IsActivityBonusFetched(id);

        string strBonus = ScriptM.Formula<string>("CALC_DAILY_TASK_ACTIVITY",new object[]{id,playerLevel,isActivityEnough,isActivityBonusFetched});

        strList.Add(strBonus);
        
        infoPanel.UpdateText(strList);

        // Only the task's highlight object is hidden. selectedTask keeps its value.
        foreach (DailyTaskGroupItem item in taskList)
        {
            //将世界中的任务选中状态取消
            if (item.taskID == selectedTask)
            {
                item.selectedOb.SetActive(false);
            }
        }

        //如果任务按钮则取消
        if (infoPanel.isExsitButton(2))
        {
            infoPanel.ShowButton(2, false);
        }
    }

    /// <summary>
    /// 选定一个活跃度控制按钮状态
    /// </summary>
    /// <param name="activityId"></param>
    public void CheckActivityRewardBtn(int activityId)
    {
        // The same claimable test used in UpdateActivity. It either enables the claim button with
        // a glow at a fixed offset, or greys the button out and removes the glow.
        if (DailyTaskM.IsActivityEnough(activityId) && !DailyTaskM.IsActivityBonusFetched(activityId))
        {
            infoPanel.EnableButton(1, true);

            EffectHintTool.Get(rewardBtn).AttachEffect("EffectPrefabs/ef_ui_008_1", rewardBtn.transform, new Vector3(-162.5f, 49.5f, 0));

        }
        else
        {
            //显示灰色
            infoPanel.EnableButton(1, false);

            EffectHintTool.Get(rewardBtn).DetachEffect();
        }
    }

    /// <summary>
    /// Holds one item per task row, in the order sortTask returned. UpdateTask walks this same
    /// order.
    /// </summary>
    private List<DailyTaskGroupItem> taskList = new List<DailyTaskGroupItem>();

    /// <summary>
    /// 初始化任务列表
    /// </summary>
    private void InitTask()
    {
        // doneCount counts every row whose item reports complete, including hidden ones. count
        // counts only rows that are both active and shown; it is the second number in the title.
        int doneCount = 0;

        //排序
        List<IRow> raws = sortTask(DailyTaskM.GetAllDailyTask());

        bool isSelected = false;

        int count = 0;

        foreach (IRow raw in raws)
        {
            //加载单个任务
            GameObject itemOb = GameObjectLoader.InstantiateLayer(taskItemOb, grid.transform);

            bool isActive = DailyTaskM.IsTaskActive(raw.Query<int>("id"));

            bool isShow = DailyTaskM.CheckTaskShow(raw.Query<int>("id"));

            bool isTimeOver = DailyTaskM.CheckIsTimeOver(raw.Query<int>("id"));

            bool isCompleted = DailyTaskM.IsTaskCompleted(raw.Query<int>("id"));

            if(isActive && isShow)
            {                
                count++;    //本周期已开放的任务数
            }

            bool isBonusFetched = DailyTaskM.IsTaskBonusFetched(raw.Query<int>("id"));

            // 该类型的任务是否处于可做任务时间，是，允许显示任务
            // 任务已完成未领取奖励，睡前显示任务
            itemOb.SetActive(
                              isActive &&
                              isShow &&
                               (
                                   (isCompleted && !isBonusFetched) ||
                                   (!isCompleted && isTimeOver)
                               )                            
                            );

            DailyTaskGroupItem item = itemOb.GetComponent<DailyTaskGroupItem>();

            //设置信息
            item.SetData(raw);

            if (item.complete)
            {
                doneCount++;
            }

            taskList.Add(item);

            //如果是未完成的任务且未在选择，则选择选中
            if (!isSelected && isActive && isShow )
            {
                if ((isCompleted && !isBonusFetched) || (!isCompleted && isTimeOver))
                {
                    item.SetSelected(true);
                    isSelected = true;
                }
            }
        }

        grid.Reposition();

        //刷新完成数量
        dailyTaskTitle.title.text = string.Format(Logic.L.DailyTaskUI_3, doneCount,count);
    }

    /// <summary>
    /// 任务排序(按完成状态排序)
    /// </summary>
    /// <param name="raws"></param>
    /// <returns></returns>
    private List<IRow> sortTask(List<IRow> raws)
    {
        // A stable two-way split that keeps table order inside each group. For example, ids 5
        // (open), 7 (done), 9 (open), 2 (done) come out as 7, 2, 5, 9.
        List<IRow> result = new List<IRow>();
        
        List<IRow> done = new List<IRow>();
        List<IRow> notDone = new List<IRow>();
        foreach (IRow raw in raws)
        {
            if (DailyTaskM.IsTaskCompleted(raw.Query<int>("id")))
            {
                done.Add(raw);
            }
            else
            {
                notDone.Add(raw);
            }
        }

        result.AddRange(done);
        result.AddRange(notDone);

        return result;
    }

    /// <summary>
    /// 0 means no task is selected. ControlGoToBtn, the go-to button and OnRewardClick read this
    /// field directly.
    /// </summary>
    public int selectedTask;
    /// <summary>
    /// 更新任务列表
    /// </summary>
    private void UpdateTask(object para, object[] list)
    {
        foreach (DailyTaskGroupItem item in taskList)
        {
            //每次更新是判断显示状态(领取后消失)
            bool isActive = DailyTaskM.IsTaskActive(item.taskID);

            bool isShow = DailyTaskM.CheckTaskShow(item.taskID);

            bool isBonusFetched = DailyTaskM.IsTaskBonusFetched(item.taskID);

            bool isTimeOver = DailyTaskM.CheckIsTimeOver(item.taskID);

            bool isCompleted = DailyTaskM.IsTaskCompleted(item.taskID);

            // A task whose bonus has been fetched is always hidden. Otherwise the same visibility
            // rule as InitTask applies.
            if (isBonusFetched)
            {
                item.gameObject.SetActive(false);
            }
            else
            {
                // 该类型的任务是否处于可做任务时间，是，允许显示任务
                // 任务已完成未领取奖励，睡前显示任务
                item.gameObject.SetActive(
                            isActive &&
                            isShow &&
                             (
                                 (isCompleted && !isBonusFetched) ||
                                 (!isCompleted && isTimeOver)
                             )
                             );
            }
                

            // Each item re-reads its own completion state. Items are not re-sorted after this
            // point.
            item.SetComplete();            
        }
        
        grid.Reposition();

        //刚进入奖励界面，选中一个可领取的任务
        if (rewardType == 1 && selectedTask != 0)
        {
            bool found = false;
            bool findCompleted = false;
            //从传送过来的任务开始往后找
            foreach (DailyTaskGroupItem item in taskList)
            {
                if (!found && item.taskID == selectedTask)
                {
                    found = true;
                }

                if (found && item.gameObject.activeInHierarchy)
                {                    
                    item.SetSelected(true);
                    findCompleted = true;
                    break;
                }
            }
            //没有找到，往前找
            if (!findCompleted)
            {
                foreach (DailyTaskGroupItem item in taskList)
                {
                    if (item.gameObject.activeInHierarchy)
                    {                        
                        item.SetSelected(true);
                        findCompleted = true;
                        break;
                    }
                }
            }
           
            if (!findCompleted)
            {
                //选中第一个活跃度
                activityList[0].SetSelected(true);
            }
        }
    }

    /// <summary>
    /// 选中一个每日任务
    /// </summary>
    /// <param name="taskID"></param>
    public void SetTaskSelected(int taskID)
    {
        //当前选中的任务
        selectedTask = taskID;
        
        CheckTaskRewardBtn(taskID);

        ShowTaskInfo(taskID);

        foreach (DailyTaskDetailItem item in activityList)
        {
            //将下部的选中状态取消
            if (item.id == selectedActivity )
            {
                item.selectedOb.SetActive(false);
            }
        }
    }

    /// <summary>
    /// 选定一个任务控制其卷轴奖励按钮的显示状态
    /// </summary>
    /// <param name="taskId">任务Id</param>
    public void CheckTaskRewardBtn(int taskId)
    {
        // Id 0 stands for an unlocked placeholder, so the claim button is always greyed out for
        // it.
        if (taskId == 0)
        {
            //显示灰色
            infoPanel.EnableButton(1, false);

            EffectHintTool.Get(rewardBtn).DetachEffect();
        }
        else
        {
            //判断是否已完成且未领取奖励
            if (DailyTaskM.IsTaskCompleted(taskId) && !DailyTaskM.IsTaskBonusFetched(taskId))
            {
                infoPanel.EnableButton(1, true);

                EffectHintTool.Get(rewardBtn).AttachEffect("EffectPrefabs/ef_ui_008_1", rewardBtn.transform, new Vector3(-162.5f, 49.5f, 0));
            }
            else
            {
                //显示灰色
                infoPanel.EnableButton(1, false);

                EffectHintTool.Get(rewardBtn).DetachEffect();
            }
        } 
    }

    /// <summary>
    /// 显示任务信息
    /// </summary>
    /// <param name="taskID"></param>
    private void ShowTaskInfo(int taskID)
    {
        //如果点击的是尚未解锁的任务则显示说明文字
        if (taskID == 0)
        {
            // A placeholder task shows no text. ControlGoToBtn disables the go-to button because
            // selectedTask is not greater than 0.
            ControlGoToBtn();
            infoPanel.UpdateText(new List<string>());
            return;
        }

        IRow raw = DailyTaskM.GetTaskByID(taskID);

        List<string> strList = new List<string>();

        int dones = DailyTaskM.GetTaskCompletedNum(taskID);

        int need = raw.Query<int>("request");

        // The row's desc is a format string taking {0} = progress and {1} = requirement. For
        // example, 2 done of "request" 5 fills in 2 and 5.
        strList.Add(String.Format(raw.Query<string>("desc"), dones, need));

        bool isCompleted = DailyTaskM.IsTaskCompleted(taskID);

        bool isBonusFetched = DailyTaskM.IsTaskBonusFetched(taskID);

        // The bonus text comes from a script formula that receives the task id, the player level
        // and the two state flags. The activity version above follows the same pattern.
        string strBonus = ScriptM.Formula<string>("CALC_DAILY_TASK_BONUS", new object[] { taskID, Logic.ME.user.Query<int>("level"), isCompleted, isBonusFetched });

        strList.Add(strBonus);

        strList.Add(raw.Query<string>("item_desc"));
        
        ControlGoToBtn();

        infoPanel.UpdateText(strList);

        //更新后要显示最顶部
        if (scrollBar.scrollValue == 1)
        {
            scrollBar.onChange(scrollBar);
        }
    }

    /// <summary>
    /// 控制前往按钮
    /// </summary>
    private void ControlGoToBtn()
    {
        bool isValid = true;
        
        //师徒和成就目前没有直接前往
        if (selectedTask >= 38 && selectedTask <= 40)
        {
            isValid = false;
        }

        //好友需要判断解锁
        if (selectedTask == 21 && !MainMenu.CheckActive("friend"))
        {
            isValid = false;
        }

        if (infoPanel.isExsitButton(2))
        {
            infoPanel.ShowButton(2, true);

            // The button is enabled only for a real, unfinished task that passed the checks above.
            infoPanel.EnableButton(2, selectedTask > 0 &&
                                       !DailyTaskM.IsTaskCompleted(selectedTask) 
                                       && isValid);
        }
    }

    public int selectedActivity;
    /// <summary>
    /// 0查看
    /// 1是任务
    /// 2是活跃度
    /// </summary>
    public int rewardType;
    /// <summary>
    /// Static so it can be called without an open screen. Tasks that are completed, or that have id
    /// 0, do nothing.
    /// </summary>
    public static void GoToTarget(int taskId)
    {
        if (taskId == 0 || DailyTaskM.IsTaskCompleted(taskId))
        {
            return;
        }

        // Ids 16–19 go to the arena. Ids 23 and 25 enter the "miracle" instance, and ids 24 and 26
        // enter "lineage". All other ids need an entry in TaskNames, or the call returns.
        if (taskId >= 16 && taskId <= 19)
        {
            OpenAernaUI(taskId);
        }
        else if (taskId == 23 || taskId == 25)
        {
            OpenTaskInstance(true);
        }
        else if (taskId == 24 || taskId == 26)
        {
            OpenTaskInstance(false);
        }
        else
        {
            if (!DailyTaskM.TaskNames.ContainsKey(taskId))
            {
                return;
            }

            string path = String.Format("prefabs/{0}", DailyTaskM.TaskNames[taskId]);           
            
            // The path for task 3 is replaced outright. Tasks 20 and 27 fall back to the group
            // screen when the player is not in a group; task 27 also does so when
            // HumanInvade.isInTime is false.
            if (taskId == 3)
            {
                path = "prefabs/Evocation/EvocationUI";
            }
            
            // 跨服乐园需要特殊处理
            if (taskId == 20)
            {
                if (!GroupM.IsInGroup())
                    path = String.Format("prefabs/{0}", "Group/Group");
            }
                

            //旗印需要特殊处理
            if (taskId == 27)
            {
                if (!GroupM.IsInGroup() || !HumanInvade.isInTime)
                    path = String.Format("prefabs/{0}", "Group/Group");
            }
                
            //统一跳转到钻石获得界面
            if (taskId == 34)
            {
                ActivityUI.quickSelectMenu = "GemReward";
            }

            FullScreenUICtr.Open(path, delegate(GameObject prefab)
            {
                GameObject activityPanel = FullScreenHardPoint.instance.gameObject;

                //是世界界面则现将原有的关闭
                if (singleton != null)
                {
                    // This destroys the DailyTaskUI component referenced by singleton, not its
                    // GameObject.
                    GameObject.Destroy(singleton);
                }

                GameObject ob = GameObjectLoader.InstantiateLayer(prefab, activityPanel.transform);

                // Runs only after the new prefab is instantiated under the full-screen hard point,
                // so ob is the opened instance.
                OpenTaskUI(taskId, path, ob);
            });
        }

        
    }

    private static void OpenTaskUI(int taskId, string path, GameObject ob)
    {
        // World-map shortcuts apply only when a WorldMapControl exists. Task 12 opens the chapter
        // of the "mainline_cp" instance and does nothing if that value is null.
        if (WorldMapControl.singleton != null)
        {
            if (taskId == 4 || taskId == 5)
            {
                WorldMapControl.singleton.FastEnter(2);
            }
            else if (taskId == 29 || taskId == 30 || taskId == 31)
            {
                WorldMapControl.singleton.FastEnter(1);
            }
            else if (taskId == 12)
            {
                LPCValue val = Logic.ME.user.Query("mainline_cp");

                if (val != null)
                {
                    // 进入精英副本
                    string currentChapter = Logic.InstanceM.GetChapterByInstanceName(val.AsString);

                    WorldMapControl.lastInstance = currentChapter;
                    WorldMapControl.singleton.enterMapName = currentChapter;
                    InstancePanel2.Show(currentChapter, InstanceM.InstanceType.NORMAL);
                }

            }
            else if (taskId == 6)
            {
                WorldMapControl.lastInstance = "TalentTree";
                WorldMapControl.singleton.enterMapName = "TalentTree";
                InstancePanel2.Show("TalentTree", InstanceM.InstanceType.WILDERNESS);
            }
        }

        //活动界面需要设置每天签到选中
        if (taskId == 11 || taskId == 13)
        {
            if (ob != null)
            {
                if (PlayerSelector.singleton != null)
                {
                    PlayerSelector.singleton.Show();

                    FunctionSelect.CurrPanel = ob;

                    FunctionSelect.selectedPath = path;
                }

            }
        }
    }

    /// <summary>
    /// 打开竞技场界面
    /// </summary>
    private static void OpenAernaUI(int taskId)
    {
        //竞技场任务的跳转
        if (taskId == 16 || taskId == 17)
        {
            //竞技排行选项卡
            Arena.selectedIndex = 1;
        }
        else if (taskId == 18)
        {
            //最强东神宫选项卡
            Arena.selectedIndex = 2;
        }
        else
        {
            //普通竞技场选项卡
            Arena.selectedIndex = 0;
        }

        // The arena tab index must be set before CmdStartArena.Go runs.
        CmdStartArena.Go();

        if (singleton != null)
        {
            GameObject.Destroy(singleton.gameObject);
        }
    }

    private static void OpenTaskInstance(bool isMirce)
    {
        // Defaults to room number 0 when the player has no current room. The room row may be null,
        // and the dbase check below is skipped in that case.
        int rno = Logic.AroundM.dbase.Query("current_room/rno", 0);

        IRow raw = RoomM.GetRoomInfo(rno);

        if (isMirce)
        {
            //精英时尚已经现在显示时尚的提示
            if (SceneM.CurrScene == "TaskInstance")
            {
                if (singleton != null)
                {
                    singleton.gameObject.SetActive(false);

                    GameObject.Destroy(singleton.gameObject);
                }


                if (raw != null)
                {
                    // The room's "dbase" string is restored into a mapping. If it holds the target
                    // key, a message is shown and the method returns without entering the
                    // instance, leaving the daily screen already destroyed.
                    LPCValue dbaseCurrent = Logic.LPC.LPCRestoreString.RestoreFromString(raw.Query<string>("dbase"));

                    if (dbaseCurrent.AsMapping.ContainsKey("miracle"))
                    {
                        MessageM.ShowMessage(Logic.L.DailyTaskUI_8);
                        return;
                    }
                }
            }

            WorldMapControl.LeaveThenEnter(() => CmdEnterTaskInstance.Go("miracle", 0));
        }
        else
        {
            if (SceneM.CurrScene == "TaskInstance")
            {
                if (singleton != null)
                {
                    singleton.gameObject.SetActive(false);

                    GameObject.Destroy(singleton.gameObject);
                }

                if (raw != null)
                {
                    LPCValue dbaseCurrent = Logic.LPC.LPCRestoreString.RestoreFromString(raw.Query<string>("dbase"));

                    if (dbaseCurrent.AsMapping.ContainsKey("xuetong"))
                    {
                        MessageM.ShowMessage(Logic.L.DailyTaskUI_9);
                        return;
                    }
                }
            }

            // The lineage branch also destroys the singleton component here, before the final
            // GameObject destroy below.
            WorldMapControl.LeaveThenEnter(() => CmdEnterTaskInstance.Go("lineage", 0));

            if (singleton != null)
            {
                GameObject.Destroy(singleton);
            }
        }

        if (singleton != null)
        {
            GameObject.Destroy(singleton.gameObject);
        }
    }

    /// <summary>
    /// 点击领取奖励
    /// </summary>
    /// <param name="index"></param>
    private void OnRewardClick(int index)
    {
        if (rewardType == 1)
        {
            //领取任务奖励            
            CmdFetchDailyTaskBonus.Go("task", selectedTask);
        }
        else if (rewardType == 2)
        {
            //领取活跃度奖励
            CmdFetchDailyTaskBonus.Go("activity", selectedActivity);
        }
        
    }
}
