/*
 * Shows the reputation level screen. Awake builds an info panel with a return button, which closes
 * the full-screen UI, and an upgrade button, hooks the salary button and item selection, and
 * registers dbase triggers on "salary_time" and on "rep_level"/"last_rep_level". Init, run from
 * Start, creates one ReputationItem per data row except the first and shows the upgrade button
 * when the real level is above the current level. A level change refreshes the nearby items, the
 * progress bar, the selected item's text and the scroll position. Update refreshes the salary
 * button every frame and positions the scroll bar once.
 */
using UnityEngine;
using MelmeTor.Debug;
using MelmeTor.File;
using MelmeTor.Tcp;
using MelmeTor.BitConverter;
using MelmeTor.ZLib;
using MelmeTor.Http;
using System;
using MelmeTor.Tools;
using Logic;
using static Logic.Operation;
using System.Collections.Generic;
using Ionic.Zlib;

public class Reputation : MonoBehaviour {
    public ReputationProgress progressBar;
    public CButton rewardBtn;
    GameObject upgradeBtn;
    ScrollInfoPanel infoPanel;
    private List<ReputationItem> items = new List<ReputationItem>();
    public UIGrid grid;
    public UIScrollBar scrollBar;
    /// <summary>
    /// Level from GetReputationRealLevel; while it is above the current level, UpgradeRep sends the
    /// upgrade command.
    /// </summary>
    public int realLevel;
    public GameObject reputationItem;
    /// <summary>
    /// One-shot flag, so the scroll bar is positioned only on the first Update.
    /// </summary>
    bool setScroll = true;
    public static Reputation singleton;
    public Texture returnIcon;
    public Texture upgradeIcon;
	
	void Awake()
	{
		Scheduler.Call( ()=>{
		singleton = this;
		GameObject prefab = ResourceLoader<GameObject, DefaultParser>.RawObject("prefabs/InfoPanel");
        GameObject infoPanelObj = GameObjectLoader.InstantiateLayer(prefab, transform);
        infoPanel = infoPanelObj.GetComponent<ScrollInfoPanel>();
		
		GameObject bgPrefab = ResourceLoader<GameObject, DefaultParser>.RawObject("prefabs/Background");
		GameObjectLoader.InstantiateLayer(bgPrefab, transform.FindChild("Panel"));
		
        infoPanel.AddButton(returnIcon, delegate(int index){
				FullScreenUICtr.Close();
			});
        upgradeBtn = infoPanel.AddButton(upgradeIcon, delegate(int index){
				UpgradeRep(null);
			});
        rewardBtn.ClickHandler += GetReward;
        ReputationItem.itemSelected += ReputationItemSelected;
        Logic.ME.user.dbase.RegisterTriggerField(this.gameObject.GetInstanceID().ToString() + "salary", new string[] { "salary_time" }, new Task(UpdateSalaryBtn));
        Logic.ME.user.dbase.RegisterTriggerField(this.gameObject.GetInstanceID().ToString() + "rep_level", new string[] { "rep_level" , "last_rep_level"}, new Task(UpdateReputatiomItem));
		});
    }
	// Use this for initialization
	void Start () {
	Scheduler.Call( ()=>{
		Init();
	});
    }

    void OnDestroy()
    {
		Scheduler.Call( ()=>{
        ReputationItem.itemSelected -= ReputationItemSelected;
        // The dbase triggers are removed only while Logic.ME.isInGame is true.
        if (Logic.ME.isInGame)
        {
            Logic.ME.user.dbase.RemoveTriggerField(this.gameObject.GetInstanceID().ToString() + "salary");
            Logic.ME.user.dbase.RemoveTriggerField(this.gameObject.GetInstanceID().ToString() + "rep_level");
        }
		});
    }


	// Update is called once per frame
	void Update () {
	Scheduler.Call( ()=>{
        if (setScroll)
        {
            setScroll = false;
            UpdateScrollBar();
        }
        UpdateSalaryBtn(null, null);
		});
    }

    void UpdateScrollBar()
    {
        // The level is clamped to at least 1. Example: level 5 with max level 14 gives (5 - 1) /
        // (14 - 4) = 0.4.
        int level = Mathf.Max(1, Logic.ReputationM.GetReputationLevel());
        float intervalValue = 1f * (level - 1) / (Logic.ReputationM.GetReputationMaxLevel() - 4);
        scrollBar.scrollValue = intervalValue;
    }

    void ReputationItemSelected(int level)
    {
        infoPanel.UpdateText(GetReputationInfo(level));
    }

    void UpdateReputatiomItem(object para, object[] list)
    {
        int level = Logic.ReputationM.GetReputationLevel();
        if (level > 1)
        {
            // items[j] was built from datas[j + 1], so items[level - 2] comes from datas[level -
            // 1] and items[level - 1] from datas[level]; only these two entries are refreshed.
            items[level - 2].UpdateData();
        }
        if (level < Logic.ReputationM.GetReputationMaxLevel())
        {
            items[level - 1].UpdateData();
        }

        // Once the current level reaches realLevel, the upgrade button and its effect are removed.
        if (level >= realLevel)
        {
            upgradeBtn.gameObject.SetActive(false);
            EffectHintTool.Get(upgradeBtn.gameObject).DetachEffect();
        }
        progressBar.SetReputation();
        if (ReputationItem.selectedItem != null)
        {
            infoPanel.UpdateText(GetReputationInfo(ReputationItem.selectedItem.level));
        }
        UpdateScrollBar();
    }

    void Init()
    {
        UpdateSalaryBtn(null, null);

        realLevel = Logic.ReputationM.GetReputationRealLevel();
        if (realLevel > Logic.ReputationM.GetReputationLevel())
        {
            upgradeBtn.SetActive(true);
            EffectHintTool.Get(upgradeBtn).AttachEffect("EffectPrefabs/ef_ui_008_1", upgradeBtn.transform, new Vector3(-162.5f, 49.5f, 0f));
        }
        else
        {
            upgradeBtn.SetActive(false);
            EffectHintTool.Get(upgradeBtn).DetachEffect();
        }
        IRow[] datas = Logic.ReputationM.GetReputationData();
        // Starts at 1, so the first data row gets no item.
        for (int i = 1; i < datas.Length; i++) //不显示1级头衔
        {
            IRow data = datas[i];
            GameObject g = GameObjectLoader.InstantiateLayer(reputationItem, grid.gameObject.transform);
            if (g != null)
            {
                ReputationItem item = g.GetComponent<ReputationItem>();
                item.SetData(data);
                items.Add(item);
            }
        }
        // Lays out the grid after all items are added.
        grid.Reposition();
    }

    /// <summary>
    /// Takes (para, list) so it can serve as the salary_time trigger callback and also be called
    /// directly with nulls. When IsGetReward(time, 5) is true, the claimed sprite is shown.
    /// </summary>
    void UpdateSalaryBtn(object para, object[] list)
    {
        int time = Logic.ReputationM.GetSalaryTime();
        if (Logic.GameUtil.IsGetReward(time, 5))
        {
            rewardBtn.GetComponent<UISprite>().spriteName = "已领取";
        }
        else
        {
            rewardBtn.GetComponent<UISprite>().spriteName = "领取薪水";
        }
    }

    void UpgradeRep(GameObject sender)
    {
        if (Logic.ReputationM.GetReputationLevel() < realLevel)
        {
            Logic.Operation.CmdUpgradeReputationLevel.Go();
        }
        else
        {
            EffectHintTool.Get(upgradeBtn).DetachEffect();
        }
    }

    /// <summary>
    /// Repeats the IsGetReward check, so the salary command is only sent when the salary has not
    /// been received.
    /// </summary>
    void GetReward(GameObject sender)
    {
        int time = Logic.ReputationM.GetSalaryTime();
        if (!Logic.GameUtil.IsGetReward(time, 5))
        {
            Logic.Operation.CmdReceiveSalary.Go();
        }
    }

    /// <summary>
    /// Builds the info lines: the level title, the reputation "current/required" line, then the
    /// reward lines. color is bright for reached levels and for the next level while an upgrade is
    /// pending; for example, with level 3 and realLevel 5, level 4 is bright and level 5 dim.
    /// color1 dims the appended marker on levels not reached yet.
    /// </summary>
    List<string> GetReputationInfo(int level)
    {
        List<string> desc = new List<string>();
        string txt = string.Empty;
        string color = level <= Logic.ReputationM.GetReputationLevel() || (realLevel > Logic.ReputationM.GetReputationLevel() && level == Logic.ReputationM.GetReputationLevel() + 1) ? "[d9d9d9]" : "[8e8e8e]";
        string color1 = level > Logic.ReputationM.GetReputationLevel() ? "[8e8e8e]" : "[d9d9d9]";
        txt = string.Format("{0}原罪等级{1}", color, level);
        desc.Add(txt);
        txt = string.Format("{0}【原罪】{1}/{2}", color, Logic.ReputationM.GetReputation(), Logic.ReputationM.GetReputationExp(level));
        desc.Add(txt);
        string reward = string.Empty;
        if (level > Logic.ReputationM.GetReputationLevel())
        {
            reward = "（未领取）";
        }
        txt = Logic.ReputationM.GetReputationDesc(level);
        // The verbatim string splits on the two characters backslash and n, not on a newline;
        // lines after the first get their own colour tag.
        string[] strArr = txt.Split(new string[] { @"\n" }, StringSplitOptions.None);
        if (strArr.Length > 0)
        {
            strArr[0] = color + "【奖励】" + strArr[0] + color1 + reward;
            for (int i = 1; i < strArr.Length; i++)
            {
                strArr[i] = "[ffc75a]" + strArr[i];
            }
            desc.AddRange(strArr);
        }
        return desc;
    }
}
