/*
 * Awake clears the three static tier picks, grays the second and third tiers, and wires the
 * confirm button to send chosen. ShowDesc maps one pick per tier to an entry of
 * GodKingdomM.GodSkillId. UpDateDesc then shows the name of the chosen skill or, with none, of the
 * skill set through ShowGodSkillSet.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 设定魔神技能的对话框：三层技能格（items，各两格：11、12，21、22，31、32），下一层等上一层选了才亮；
/// 三层选定的技能（GodKingdomM.GodSkillId 之一）确定后发给服务器；已设定的技能显示它的名字
/// </summary>
public class GodKingdomSetSkill : MonoBehaviour
{
    public static GodKingdomSetSkill singleton;

    public List<GameObject> items = new List<GameObject>();
    public ScrollInfoPanel infoPanel;
    public UISprite icon;
    public GameObject confirmBtn;
    int skillId;
    int chosen;

    void Awake()
    {
        singleton = this;
        GodSetSkillItem.selecteType1 = GodSetSkillItem.selecteType2 = GodSetSkillItem.selecteType3 = null;
        GrayCtr.StartGray(items[1]);
        GrayCtr.StartGray(items[2]);
        confirmBtn.GetComponent<CButton>().ClickHandler += delegate
        {
            // Nothing is sent until all three tiers are picked, since chosen stays 0 until then.
            if (chosen > 0)
                Logic.Operation.CmdSetGodSkillId.Go(chosen);
        };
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

    // 第一层的格分开前四个和后四个技能，第二层、第三层再各分一半
    public void ShowDesc(int index1, int index2, int index3)
    {
        // Tier codes become bits of an index from 0 to 7: picks 12, 21, 32 give 4 + 0 + 1 = 5. Any
        // pick of 0 leaves chosen at 0.
        chosen = index1 > 0 && index2 > 0 && index3 > 0
            ? Logic.GodKingdomM.GodSkillId[(index1 - 11) * 4 + (index2 - 21) * 2 + (index3 - 31)] : 0;
        UpDateDesc();
    }

    public void UpDateDesc()
    {
        int id = chosen > 0 ? chosen : skillId;
        // An id of 0 clears the text.
        infoPanel.UpdateText(id > 0 ? Logic.SkillM.GetSkillName(id) : string.Empty);
    }

    public void SwitchIcon(int index)
    {
        icon.spriteName = "god_skill_" + index;
    }
}
