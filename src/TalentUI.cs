/*
 * Sets a static singleton in Awake. In Start it adds a return button, binds each TalentType slot
 * to a talent_desc row by position, and registers a talents trigger that refreshes the detail and
 * the active types. OnDestroy clears both the singleton and the trigger. TalentTypeSelected is
 * called when a type is picked.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 天赋界面：左边是天赋类型（TalentType，talent_desc 表一行一类），选了一类在 detail 里显示它的天赋；
/// effect、exp、LevelUp 是经验增加和升级时在图标上播放的模板
/// </summary>
public class TalentUI : MonoBehaviour
{
    public static TalentUI singleton;

    public ScrollInfoPanel infoPanel;
    public TalentDetail detail;
    public List<TalentType> types;
    public GameObject effect;
    public GameObject exp;
    public GameObject LevelUp;
    public bool isUpgrading;
    public Texture returnBtn;

    void Awake()
    {
        singleton = this;
    }

    void Start()
    {
        // 返回：从技能面板来的回到技能面板（同宠物评价、技能书的返回），否则关掉
        infoPanel.AddButton(returnBtn, delegate(int index)
        {
            if (PetSkillPanel.fromSkillPanelGoTo)
                PetSkillPanel.ShowSkillPanel();
            // The panel is destroyed in both cases; coming from the skill panel only adds showing
            // that panel first.
            Destroy(gameObject);
        });
        List<IRow> rows = GameConfig_talent_desc.instance.Values;
        for (int i = 0; i < types.Count; i++)
        {
            // Slots beyond the table's row count are hidden and are skipped when the trigger
            // refreshes.
            if (i < rows.Count)
                types[i].SetData(rows[i]);
            else
                types[i].gameObject.SetActive(false);
        }
        // 天赋的等级、经验变了：类型的完成度和天赋图标跟着变（升级、加经验的效果）
        Logic.ME.user.dbase.RegisterTriggerField("TalentUI", new string[] { "talents" }, delegate(object para, object[] list)
        {
            detail.UpdateTalents();
            foreach (TalentType t in types)
                if (t.gameObject.activeSelf)
                    t.UpdateData();
        });
    }

    void OnDestroy()
    {
        // Cleared only while it still points here, so the singleton of a newer instance survives.
        if (singleton == this)
            singleton = null;
        if (Logic.ME.user != null)
            Logic.ME.user.dbase.RemoveTriggerField("TalentUI");
    }

    public void TalentTypeSelected(int groupId)
    {
        detail.SetTalentType(groupId);
        infoPanel.UpdateText(Logic.TalentM.GetTalentTypeDesc(groupId));
    }
}
