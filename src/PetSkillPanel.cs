/*
 * Shows the skills of one pet chosen by rid: a talent slot, an evaluation slot, and rows of active
 * and passive PetSkillIcons. ShowSkill moves the "skills" trigger from the previous pet to the new
 * one, clears any selection and calls UpdateSkill. The trigger also runs UpdateSkill when the
 * pet's skills change. UpdateSkill sets up the talent and evaluation slots, resizes the grids by
 * pet color and fills each row from the sorted skill lists. It then restores a default selection
 * and recomputes the count and score labels. The static selectRecommend flag makes later pets open
 * on the recommendation text.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using Logic;
using Char = Logic.Char;
using Logic.LPC;

// 师魔技能列表面板
public class PetSkillPanel : MonoBehaviour
{
	public PetSkillIcon talent;
	
	public PetSkillIcon evaluate;
	
	public List<PetSkillIcon> activeSkill;
	
	public List<PetSkillIcon> passiveSkill;
	
	public UISprite starIcon;
	
	public UILabel skillNum;
	public UILabel skillScore;
	
	public CButton recommendBtn;
	
	/// <summary>
	/// Set by ShowSkillRecommend. While it is true, ShowSkill and ShowDefaultSkill show the
	/// recommendation instead of a skill.
	/// </summary>
	public static bool selectRecommend;
	/// <summary>
	/// Set to true before a panel is opened from an info-panel button, and back to false by
	/// ShowSkillPanel.
	/// </summary>
	public static bool fromSkillPanelGoTo;
	
	/// <summary>
	/// Written by PetSkillIcon when a talent slot is clicked.
	/// </summary>
	public static int curTypeId = -1;
	
	private string rid;
	void Awake()
	{
		gameObject.SetActive(false);
		if(recommendBtn != null)
		{
			recommendBtn.ClickHandler += (sender)=>
			{
				ShowSkillRecommend();
			};
			GameObject lab = U3DUtil.FindChild(recommendBtn.gameObject,"Label");
			if(lab!= null && lab.GetComponent<UILabel>() != null)
			{
				lab.GetComponent<UILabel>().text = L.PetSkillPanel_3;
			}
		} 
		
	}
	
	void OnDestroy()
	{
		// Removes the trigger registered on the last shown pet, if that pet can still be found.
		Scheduler.Call(()=>{
			Char c = null;
			if(rid!=null)
				c = Rid.FindObjectByRid(rid) as Char;
			if(c!=null)
				c.dbase.RemoveTriggerField("PetSkillPanel");
		});
	}

    // 显示技能
    public void ShowSkill(string rid)
    {
        Char c = null;
        // The trigger key is the fixed string "PetSkillPanel", so it is removed from the previous
        // pet before being added to the new one.
        if (this.rid != null)
            c = Rid.FindObjectByRid(this.rid) as Char;
        if (c != null)
            c.dbase.RemoveTriggerField("PetSkillPanel");
        
        // rid is stored even when no Char is found, in which case later UpdateSkill calls simply
        // return.
        this.rid = rid;
		
        c = Rid.FindObjectByRid(rid) as Char;
        if (c == null)
            return;
			
        c.dbase.RegisterTriggerField("PetSkillPanel", new string[] {"skills"},
        	new Task(delegate(object para, object[] list) { UpdateSkill(); }));
        
        // Clearing the static selection makes ShowDefaultSkill, reached through UpdateSkill, pick
        // a slot of this pet instead of reusing one from the previous pet.
        if (PetSkillIcon.selectedIcon != null)
        {
            PetSkillIcon.selectedIcon.SetSelected(false);
            PetSkillIcon.selectedIcon = null;
        }
        UpdateSkill();
        ShowSkillScore(c);
		
		if (selectRecommend)
		{
			ShowSkillRecommend();
		}
		
    }
	
	// 计算技能分数
	void ShowSkillScore( Char pet )
	{
		if (pet != null)
		{
			int score = 0;
			LPCValue sk = pet.Query("skills");
			if (sk != null && sk.IsMapping)
			{
				// A positive integer value is added directly; otherwise a mapping's "level" entry
				// is added. For example, 3 and a mapping with level 5 give a score of 8.
				foreach(LPCValue lv in sk.AsMapping.Values)
				{
					if (lv.AsInt >0)
					{
						score += lv.AsInt;
					}
					else if ( lv.IsMapping && lv.AsMapping["level"] != null)
					{
						score += lv.AsMapping["level"].AsInt;
					}
				}
			
				if (skillNum != null)
				{
					// The count is the number of entries in the mapping, including any that added
					// nothing to the score.
					skillNum.text = string.Format(L.PetSkillPanel_1, sk.AsMapping.Count.ToString());
				}
			}
			if (skillScore != null)
			{
				skillScore.text = string.Format(L.PetSkillPanel_2, score.ToString());
			}
		}
	}
	
	// 恢复上一次选择技能详情
	public void ShowDefaultSkill()
	{
		if (selectRecommend)
		{
			ShowSkillRecommend();
			return;
		}
		
		// A selection that is still set is reused as it is.
		if (PetSkillIcon.selectedIcon != null)
		{
			PetSkillIcon icon = PetSkillIcon.selectedIcon;
			SkillPanelController.singleton.SkillIconSelect(PetSkillIcon.selectedIcon.skillId);
			
			icon.SetSelected(true);
			return;
		}

		// Otherwise the first active slot with a learned skill is selected, then the first passive
		// one. With none, the talent slot is selected and its group description is shown.
		foreach(PetSkillIcon icon in this.activeSkill)
		{
			if (icon.skillId >0)
			{
				SkillPanelController.singleton.SkillIconSelect(icon.skillId);
				icon.SetSelected(true);
				return;
			}
		}
		
		foreach(PetSkillIcon icon in this.passiveSkill)
		{
			if (icon.skillId >0)
			{
				SkillPanelController.singleton.SkillIconSelect(icon.skillId);
				icon.SetSelected(true);
				return;
			}
		}
		
		SkillPanelController.singleton.infoPanel.UpdateText(
		TalentM.GetTalentGroupDesc(talent.groupName));
		
		talent.SetSelected(true);
		
	}
	
	private void UpdateSkill()
	{
		Char pet = Rid.FindObjectByRid(rid) as Char;
		if (pet == null) return;
		
		// The same object must also be a Property, which supplies the color used below.
		Property prop = Rid.FindObjectByRid(rid) as Property;
		if (prop == null) return;
		if (talent == null) return;
		// 天赋
		string race = pet.Query<string>("race");
			talent.InitTalent(race);
			
		// 向导
		int evaluateLv = pet.QueryAttrib("evaluate_level");
		// The evaluation icon stays grey while the pet's evaluate level is 0.
		GameObject evaIcon = U3DUtil.FindChild(evaluate.gameObject, "Icon/Icon");
		if (evaIcon != null)
		{
			if (evaluateLv == 0)
			{
				GrayCtr.StartGray(evaIcon);
			}
			else 
			{
				GrayCtr.StopGray(evaIcon);
			}
		}
		
		talent.transform.localPosition = new Vector3(-290, 130f, -1f);
		// The evaluation slot only appears once DevilInstitute is finished. The star sprite is
		// named after the evaluate level, so level 3 uses sprite "3".
		evaluate.gameObject.SetActive(InstanceM.isFinishMoor("DevilInstitute"));
		starIcon.gameObject.SetActive(evaluateLv > 0);
		starIcon.spriteName = evaluateLv.ToString();
		evaluate.InitEvaluate(evaluateLv);
		
		List<int> skills = PetM.GetActiveSkill(pet);
		// Sorted by skill rank, then by id, through CompareSkill.
		skills.Sort( CompareSkill);
		// adjust the view for orange pets.
		string color = ColorLPC.GetNGUIColor(prop.Query<int>("color"));
		// For this color, the last active slot and last two passive slots are shown, and the grids
		// use 95-wide cells with six passive slots per line. Otherwise those slots are hidden and
		// the cells are 115 wide with five per line.
		if( color == "[e4751b]")
		{
			activeSkill[activeSkill.Count-1].gameObject.SetActive(true);
			activeSkill[activeSkill.Count-1].transform.parent.GetComponent<UIGrid>().cellWidth = 95;
			
			passiveSkill[passiveSkill.Count-1].gameObject.SetActive(true);
			passiveSkill[passiveSkill.Count-2].gameObject.SetActive(true);
			passiveSkill[passiveSkill.Count-1].transform.parent.GetComponent<UIGrid>().maxPerLine = 6;
			passiveSkill[passiveSkill.Count-1].transform.parent.GetComponent<UIGrid>().cellWidth = 95;

		}
		else
		{
			activeSkill[activeSkill.Count-1].gameObject.SetActive(false);
			activeSkill[activeSkill.Count-1].transform.parent.GetComponent<UIGrid>().cellWidth = 115;
			passiveSkill[passiveSkill.Count-1].gameObject.SetActive(false);
			passiveSkill[passiveSkill.Count-2].gameObject.SetActive(false);
			passiveSkill[passiveSkill.Count-1].transform.parent.GetComponent<UIGrid>().maxPerLine = 5;
			passiveSkill[passiveSkill.Count-1].transform.parent.GetComponent<UIGrid>().cellWidth = 115;
		}
		
		// Reposition lays the grids out again with the new widths and visible slots.
		activeSkill[activeSkill.Count-1].transform.parent.GetComponent<UIGrid>().Reposition ();
		passiveSkill[passiveSkill.Count-1].transform.parent.GetComponent<UIGrid>().Reposition ();
		
		
		// 主动技能
		int skillCount = PetM.GetPetActivitySkillCount(pet);
		// Each row shows learned skills first, then empty slots up to the pet's allowed count,
		// then locked slots. For example, 2 skills, a count of 4 and 6 slots give two skills, two
		// empty slots and two locked ones.
		for (int i = 0; i < activeSkill.Count; ++i)
		{
			PetSkillIcon icon = activeSkill[i];
			if (i < skills.Count)
			{
				icon.InitSkill(rid, skills[i]);
			}
			else if (i < skillCount)
			{
				icon.InitSkill(rid, 0);
			}
			else
			{
				icon.InitSkill(rid, -1);
			}
		}
		
		// 被动技能
		skillCount = PetM.GetPetPassiveSkillCount(pet);
		skills = PetM.GetPassiveSkill(pet);
		skills.Sort( CompareSkill);
		for (int i = 0; i < passiveSkill.Count; ++i)
		{
			PetSkillIcon icon = passiveSkill[i];
			if (i < skills.Count)
			{
				icon.InitSkill(rid, skills[i]);
			}
			else if (i < skillCount)
			{
				icon.InitSkill(rid, 0);
			}
			else
			{
				icon.InitSkill(rid, -1);
			}
		}
		
		// 默认显示技能.
		ShowDefaultSkill();
		
		ShowSkillScore(pet);
		// 向导技能按钮点击提示
		if(PetM.Evaluateable(rid))
		{
			// Turns on the skill button hint when this pet can be evaluated; the flag is not
			// touched otherwise.
			SkillBtnHint.isShow = true;
		}
		
	}
	
	/// <summary>
	/// Orders by SkillM rank ascending, then by id ascending. For example, two skills of equal rank
	/// sort as 101 before 205.
	/// </summary>
	private int CompareSkill(int x, int y)
	{
		if (SkillM.GetSkillRank(x) > SkillM.GetSkillRank(y))
			return 1;
		else if (SkillM.GetSkillRank(x) < SkillM.GetSkillRank(y))
			return -1;
		if ( x > y)
			return 1;
		if ( x < y)
			return -1;
		return 0;
	}
	
	private void ShowSkillRecommend()
	{
		// The flag is set before the checks, so it stays on even when nothing can be shown.
		selectRecommend = true;
		
		Char c = Rid.FindObjectByRid(rid) as Char;
		
		if (c == null || SkillPanelController.singleton == null)
			return ;
		int classId = c.QueryAttrib("class_id");
		if ( classId == 0)
			return ;
		int monsterStyle = AttribM.GetMonsterStyle(classId);
		
		bool hasNightmare = InstanceM.isFinishMoor("AncientLibrary");
		
		bool hasLearned = InstanceM.isFinishMoor("DevilInstitute");
		
		List<string> skillNames = new List<string>();
		// Active and passive skill ids are combined, and the names of those with skill info feed
		// the recommendation lookup.
		List<int> originalSkillsIDs = PetM.GetActiveSkill(c);
		originalSkillsIDs.AddRange(PetM.GetPassiveSkill(c));
		
		if (originalSkillsIDs !=null && originalSkillsIDs.Count > 0)
		{
			foreach (int skillid in originalSkillsIDs)
			{
				Dbase dbase = SkillM.GetSkillInfo(skillid);
				if (dbase != null)
				{
					skillNames.Add(dbase.Query("name", string.Empty));
				}
			}
		}
		
		// When PetM returns a recommendation for this class, it gets a header line naming the pet.
		// Otherwise the formula builds the text from the monster style, the DevilInstitute flag,
		// the skill names and the pet name.
		string recommendDesc = PetM.PetSkillRecommendDesc( c.GetClassID ( ) ,skillNames)  ;
		if (string.IsNullOrEmpty(recommendDesc ))
		{
			recommendDesc = ScriptM.Formula<string>("CALC_PET_SKILL_RECOMMEND_DESC",
				new object[]{monsterStyle , hasLearned, skillNames,c.GetName()});
		}
		else
		{
			recommendDesc  = string.Format(L.CALC_PET_SKILL_RECOMMEND_DESC_1, c.GetName()) + "\n" + recommendDesc;
		}
		// The fixed trailing lines are always appended; the DESC_19 line is added with its color
		// tag only while AncientLibrary is unfinished.
		recommendDesc += L.CALC_PET_SKILL_RECOMMEND_DESC_18;
		if(!hasNightmare)
			recommendDesc += string.Format(L.CALC_PET_SKILL_RECOMMEND_DESC_19, "[8e8e8e]");
		
		recommendDesc += string.Format(L.CALC_PET_SKILL_RECOMMEND_DESC_20, "[ffc75a]");
		recommendDesc += L.CALC_PET_SKILL_RECOMMEND_DESC_21;
		
		SkillPanelController.singleton.infoPanel.UpdateText(recommendDesc);
		
		// The skill selection is cleared because the info panel now shows the recommendation.
		if (PetSkillIcon.selectedIcon != null)
		{
			PetSkillIcon.selectedIcon.SetSelected(false);
			PetSkillIcon.selectedIcon = null;
		}
		
		SkillPanelController.singleton.ClearButton();
		
		// The skill book button stays grey until AncientLibrary is finished.
		GameObject go = SkillPanelController.singleton.infoPanel.AddButton(SkillPanelController.singleton.skillBookBtn, 
			(send) =>
		{
			fromSkillPanelGoTo = true;
			OpenPanel("prefabs/SkillBookUI/SkillBookUI");
		});
		
		if (go != null)
		{
			if(hasNightmare)
				GrayCtr.StopGray(go);
			else 
				GrayCtr.StartGray(go);
		}
	}
	
	/// <summary>
	/// Hides the pet selector, then opens the full-screen prefab and instantiates it under
	/// FullScreenHardPoint.
	/// </summary>
	public static void OpenPanel(string path)
	{
		PlayerSelector.singleton.Hide();
		FullScreenUICtr.Open(path, 
		    (GameObject prefab) =>
		    {
		        GameObject holder = FullScreenHardPoint.instance.gameObject;
		
		        GameObjectLoader.InstantiateLayer(prefab, holder.transform);
				
		    });
	}
	
	/// <summary>
	/// Resets fromSkillPanelGoTo and opens the skill panel prefab. Once both FunctionSelect and
	/// PlayerSelector exist, it shows them and attaches the prefab through
	/// FullScreenHardPoint.Attack.
	/// </summary>
	public static void ShowSkillPanel()
	{
		fromSkillPanelGoTo = false;
		
		FullScreenUICtr.Open("prefabs/SkillPanel/SkillPanel", 
			(GameObject prefab) =>{
			if (FunctionSelect.singleton != null && PlayerSelector.singleton != null)
			{
				FunctionSelect.singleton.gameObject.SetActive(true);
				
				PlayerSelector.singleton.ShowWithEffect();
				
				FullScreenHardPoint.Attack(prefab);
			}
		});
	}
}
