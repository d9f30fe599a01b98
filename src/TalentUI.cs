using UnityEngine;

/// <summary>
/// 天赋界面：左边是天赋类型（TalentType），选了一类在 detail 里显示它的天赋；
/// effect、exp、LevelUp 是经验增加和升级时在图标上播放的模板
/// </summary>
public class TalentUI : MonoBehaviour
{
    public static TalentUI singleton;

    public ScrollInfoPanel infoPanel;
    public TalentDetail detail;
    public GameObject effect;
    public GameObject exp;
    public GameObject LevelUp;
    public bool isUpgrading;

    void Awake()
    {
        singleton = this;
    }

    void OnDestroy()
    {
        if (singleton == this)
            singleton = null;
    }

    public void TalentTypeSelected(int groupId)
    {
        detail.SetTalentType(groupId);
        infoPanel.UpdateText(Logic.TalentM.GetTalentTypeDesc(groupId));
    }
}
