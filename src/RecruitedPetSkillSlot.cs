/*
 * A slot holds an icon texture, a level label and a click callback that receives the slot's
 * GameObject. Icons are filled on a later frame through ResourceCtr.
 */
using UnityEngine;

/// <summary>
/// 宠物的技能格：技能、天赋或血统的图标和技能等级，点了通知 ClickHandler；skillID 为 -1 是空格
/// </summary>
public class RecruitedPetSkillSlot : MonoBehaviour
{
    public UITexture icon;
    public UILabel lvLabel;
    /// <summary>
    /// Only SetSkillIcon and ClearSkillIcon change skillID; the gift and lineage setters leave it
    /// as it was.
    /// </summary>
    public int skillID = -1;
    public CButton.Click ClickHandler;

    public void SetSkillIcon(int skillId)
    {
        skillID = skillId;
        ResourceCtr.DownLoad(TextureLoader.GetSkillIconTexture(skillId), icon);
    }

    public void SetSkillLv(int lv)
    {
        lvLabel.text = lv.ToString();
    }

    // 天赋格：宠物的图标
    public void SetGiftIcon(int classId)
    {
        // The texture is applied when ResourceCtr delivers it, not during this call.
        ResourceCtr.DownLoad(TextureLoader.GetMonsterIconbyClassId(classId), icon);
    }

    public void SetLineageIcon(int iconId)
    {
        ResourceCtr.DownLoad(TextureLoader.GetItemIconTexture(iconId.ToString()), icon);
    }

    public void ClearSkillIcon(Texture empty)
    {
        // Marks the slot empty and applies the given texture and a blank level at once.
        skillID = -1;
        icon.mainTexture = empty;
        lvLabel.text = string.Empty;
    }

    void OnClick()
    {
        if (ClickHandler != null) ClickHandler(gameObject);
    }
}
