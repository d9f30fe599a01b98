/*
 * Shows one numbered skill slot of the base skill panel. InitSkill reads the slot's level and
 * bonus level from GroupM, shows a lock when the level is zero, and loads the icon texture
 * asynchronously. Clicking a slot with a positive skillId makes it the selected icon through the
 * shared static selectedIcon, and writes a formula-built description into the controller's info
 * panel.
 */
using Logic;
using System;
using UnityEngine;

public class BaseSkillIcon : MonoBehaviour
{
	public  UITexture   icon;
    public  UILabel     level;
    public  GameObject  iconLock;
    public  GameObject  iconSelect;

	public int			skillId;
	
	public delegate void SkillIconSelected(int id);
	public static SkillIconSelected skillIconSelect = null;
	
	/// <summary>
	/// Shared by every BaseSkillIcon, so selecting one icon clears the previous one's highlight.
	/// </summary>
	public static BaseSkillIcon selectedIcon;

	void Awake ()
	{
		Scheduler.Call(() =>
		{
		iconSelect.SetActive(false);
		});
	}
	
	void OnClick()
	{
		if (skillId <= 0) return;
		
		SetSelected(true);
		
		// 技能说明
		string desc = ScriptM.Formula<string>(GroupM.GetSkillDesc(skillId), 
			new object[] { BaseSkillPanel.gangLevel,skillId, GroupM.GetSkillLevel(skillId), GroupM.GetSkillAddLevel(skillId) });
		SkillPanelController.singleton.SkillIconSelect(-1);
        SkillPanelController.singleton.infoPanel.UpdateText(desc);
        SoundPlay.Play("ef_btn_011", false, false, SoundPlay.SoundPlayMode.INTERRUPT);
	}

	public void SetSelected(bool selected)
	{
		if (selected)
		{
			if (selectedIcon != null)
            {
                selectedIcon.SetSelected(false);
            }
            selectedIcon = this;
            
			if (iconSelect != null) iconSelect.SetActive(true);
		}
		else
		{
			if (iconSelect != null) iconSelect.SetActive(false);
		}
	}
	
	public void InitSkill(int id)
	{
		skillId = id;
		
		int lv = GroupM.GetSkillLevel(id);
		int addLV = GroupM.GetSkillAddLevel(id);
		
		if (lv > 0)
		{
			if(addLV> 0)
			{
                // For example, level 3 with 2 bonus levels reads "3+2".
                level.text = string.Format("{0}+{1}",lv,addLV);
			}
			else
			{
                level.text = lv.ToString();
			}
			
            iconLock.gameObject.SetActive(false);
		}
		else
		{
			level.text = string.Empty;
            iconLock.gameObject.SetActive(true);
			// Removing the collider means the locked slot no longer receives NGUI clicks.
			if (gameObject.GetComponent<BoxCollider>() != null)
				DestroyImmediate(gameObject.GetComponent<BoxCollider>());
		}

		int iconid=GroupM.GetSkillIcon(id);
		// Stays hidden until the download callback assigns the texture. The null check covers an
		// icon that is destroyed before the load finishes.
		icon.gameObject.SetActive(false);
		ResourceCtr.DownLoad("Textures/skillIcon/skillicon_" + iconid,(UnityEngine.Object texture) =>
		{
			if (icon != null)
			{
				icon.mainTexture = texture as Texture;
				icon.gameObject.SetActive(true);
				icon.MakePixelPerfect();
			}
		}, ResourceCtr.PRIORITY.NORMAL);
	}
}
