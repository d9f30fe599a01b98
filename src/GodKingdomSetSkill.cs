using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 设定魔神技能的对话框：三层技能格（items）；已设定的技能显示它的名字
/// </summary>
public class GodKingdomSetSkill : MonoBehaviour
{
    public static GodKingdomSetSkill singleton;

    public List<GameObject> items = new List<GameObject>();
    public ScrollInfoPanel infoPanel;
    public UISprite icon;
    int skillId;

    void Awake()
    {
        singleton = this;
    }

    void OnDestroy()
    {
        if (singleton == this)
            singleton = null;
    }

    public void KillSelf()
    {
        Destroy(gameObject);
    }

    public void ShowGodSkillSet(int skillId)
    {
        this.skillId = skillId;
        UpDateDesc();
    }

    public void ShowDesc(int index1, int index2, int index3)
    {
        UpDateDesc();
    }

    public void UpDateDesc()
    {
        infoPanel.UpdateText(skillId > 0 ? Logic.SkillM.GetSkillName(skillId) : string.Empty);
    }

    public void SwitchIcon(int index)
    {
        icon.spriteName = "god_skill_" + index;
    }
}
