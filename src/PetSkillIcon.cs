/*
 * One slot of the pet skill panel, set up in one of three modes. InitTalent sets it up for the
 * race's talent group and InitEvaluate for the evaluation entry. InitSkill sets it up for a skill,
 * where -1 means locked, 0 means an open empty slot and a positive id means a learned skill.
 * Clicking a talent or evaluation slot fills the shared info panel with its description and a
 * single button leading to its screen. Clicking a learned skill sends its id to skillIconSelect.
 * The static selectedIcon keeps one highlighted slot across all instances.
 */
using UnityEngine;
using Logic;

public class PetSkillIcon : MonoBehaviour
{
    public UITexture icon;
	public UILabel level;
	public GameObject iconLock;
	public GameObject iconSelect;

	/// <summary>
	/// Captured from the icon's starting texture and restored for empty slots (skillId 0).
	/// </summary>
	private Texture emptyIcon;
	
	private UIDragItem dragItem;
	
	public int	  skillId;
	
	/// <summary>
	/// isTalent and isEvaluate choose the click branch. InitSkill clears isTalent but leaves
	/// isEvaluate as it is.
	/// </summary>
	private bool isTalent;
	
	private bool isEvaluate;
	
	public string groupName;
	
	private int evaluateLv;
	
	public delegate void SkillIconSelected(int id);
	/// <summary>
	/// Talent and evaluation clicks send 0 to this callback; skill clicks send the skill id.
	/// </summary>
	public static SkillIconSelected skillIconSelect = null;
	
	public static PetSkillIcon selectedIcon;
	
	void Awake ()
	{
		Scheduler.Call(() =>
		{
	        if (icon != null) emptyIcon = icon.mainTexture;
	
	        iconSelect.SetActive(false);
	        dragItem = this.gameObject.GetComponent<UIDragItem>();
	        if (dragItem != null)
	        {
	            dragItem.size = new Vector2(50f, 50f);
	        }
		});
	}
	
	// 按钮点击
	void OnClick()
	{
		// Talent and evaluation slots are handled entirely in this branch. Their old info-panel
		// buttons are cleared before the new one is added.
		if (isTalent || isEvaluate)
		{
			if (skillIconSelect != null)
				skillIconSelect(0);
			SetSelected(true);
			if (isTalent)
			{
				SkillPanelController.singleton.infoPanel.UpdateText(TalentM.GetTalentGroupDesc(groupName));
				SkillPanelController.singleton.ClearButton();
				// Records the talent type in PetSkillPanel's static field before the talent screen
				// can be opened from the button.
				PetSkillPanel.curTypeId = TalentM.GetTypeID(groupName);
				GameObject go = SkillPanelController.singleton.infoPanel.AddButton(SkillPanelController.singleton.talentBtn, 
					(send) => 
				{
					PetSkillPanel.fromSkillPanelGoTo = true;
					PetSkillPanel.OpenPanel("prefabs/Talent/TalentUI");
				});
				
				if(go != null )
				{
					// The button stays grey until the stage checked by InstanceM.isFinishMoor is
					// finished.
					if(InstanceM.isFinishMoor(L.MainMenu_1))
						GrayCtr.StopGray(go);
					else 
						GrayCtr.StartGray(go);
				}
			
			}
			else
			{
				SkillPanelController.singleton.infoPanel.UpdateText(ScriptM.Formula<string>("CALC_PET_EVALUATION_DESC", new object[] { evaluateLv }));
				SkillPanelController.singleton.ClearButton();
				GameObject go = SkillPanelController.singleton.infoPanel.AddButton(SkillPanelController.singleton.evaluateBtn, 
					(send) =>
				{
						PetSkillPanel.fromSkillPanelGoTo = true;
						PetSkillPanel.OpenPanel("prefabs/PetStore/PetEvaluation");
				});
				
				if(go != null)
				{
					if(InstanceM.isFinishMoor("DevilInstitute"))
					{
						GrayCtr.StopGray(go);
						// When the selected pet can be evaluated, a hint effect is attached at a
						// fixed local offset on the button.
						if(PetM.Evaluateable(PlayerSelector.singleton.selectedRid))
							EffectHintTool.Get(go).AttachEffect("EffectPrefabs/ef_ui_008_1",go.transform, new Vector3(-162.5f,49.5f,0));
					}
					else
					{
						GrayCtr.StartGray(go);
					}
				}
			}
			SoundPlay.Play("ef_btn_011", false, false, SoundPlay.SoundPlayMode.INTERRUPT);
			// Returning here keeps talent and evaluation slots away from the skillId check below.
			return;
		}
		
		// Locked (-1) and empty (0) slots ignore clicks.
		if (skillId <= 0) return;
		if (skillIconSelect != null)
				skillIconSelect(skillId);
		SetSelected(true);
	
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
	
	public void InitEvaluate(int evaluateLevel)
	{
		isEvaluate = true;
		if (iconLock != null) iconLock.SetActive(false);
		evaluateLv = evaluateLevel;
        ResourceCtr.DownLoad("Textures/skillIcon/skillicon_" + "friendly",
            (UnityEngine.Object textrue) =>
            {
                if (icon == null)
                    return;
                icon.mainTexture = textrue as Texture;
            }, ResourceCtr.PRIORITY.NORMAL);
        
		// 向导提示
		GameObject hints = U3DUtil.FindChild(this.gameObject, "Hint");
		// The guide hint shows only when the selected pet can be evaluated. Without a
		// PlayerSelector, the hint keeps its current state.
		if (hints != null && PlayerSelector.singleton!=null)
		{
			hints.SetActive(PetM.Evaluateable(PlayerSelector.singleton.selectedRid));
		}
	}
	
	public void InitTalent(string groupName)
	{
		isTalent = true;
		this.groupName = groupName;
		if (iconLock != null) iconLock.SetActive(false);
		Dbase dbase = TalentM.GetTalentGroupInfo(groupName);
		// Without talent info, the slot keeps whatever texture it had.
		if (dbase == null) return;
		
		int iconid = dbase.Query<int>("icon");
        ResourceCtr.DownLoad("Textures/skillIcon/skillicon_" + iconid,
            (UnityEngine.Object textrue) =>
            {
                if (icon == null)
                    return;
                icon.mainTexture = textrue as Texture;
            },ResourceCtr.PRIORITY.NORMAL);
	}
	
	public void InitSkill(string rid, int skillId)
	{
		// Without iconLock the slot is left unchanged, including skillId.
		if (iconLock == null)
			return;
		
		this.skillId = skillId;
		isTalent = false;
		
		// A locked slot shows the lock, has no level text and cannot be dragged.
		if (skillId == -1)
		{
			iconLock.SetActive(true);
			if (level != null) level.text = string.Empty;
			if (dragItem != null)
				dragItem.canDrag = false;
			return;
		}
		
		iconLock.SetActive(false);
		
		// An open but empty slot shows the empty texture and cannot be dragged.
		if (skillId == 0)
		{
			if (icon != null) icon.mainTexture = emptyIcon;
			if (level != null) level.text = string.Empty;
			if (dragItem != null)
				dragItem.canDrag = false;
			return;
		}
		
        ResourceCtr.DownLoad(TextureLoader.GetSkillIconTexture(skillId),
            (UnityEngine.Object textrue) =>
            {
					if(icon!=null)
                icon.mainTexture = textrue as Texture;
            }, ResourceCtr.PRIORITY.NORMAL);
		
		Char owner = Rid.FindObjectByRid(rid) as Char;
		string levelAdd = string.Empty;
		if(owner == null)
		{
			// With no owner object, the icon still loads, but the level text and drag state keep
			// their previous values.
			return;
		}
		
		// For example, GetSkill 4 and GetFixedSkill 6 give the label "4+2". When the fixed value
		// is not higher, only the base level is shown.
		if (owner.GetFixedSkill(skillId) > owner.GetSkill(skillId))
			levelAdd = "+" + (owner.GetFixedSkill(skillId) - owner.GetSkill(skillId));
		
		if (level != null) 
			level.text = string.Format("{0}{1}", owner.GetSkill(skillId), levelAdd);
		
		// Only slots that reach this point, holding a learned skill with a known owner, become
		// draggable.
		if (dragItem != null)
			dragItem.canDrag = true;
	}
}
