/*
 * One skill slot in a skill panel. It draws the skill's icon, level label and a frame whose shape
 * depends on whether the skill is active. Levels come from the character found by rid:
 * GetFixedSkill gives the total and GetSkill gives the base, shown as "base+bonus". Clicks report
 * the skill through the static skillIconSelect delegate and mark the icon through the static
 * selectedIcon. Icons turn gray when the skill is not enabled and the player's fixed level is not
 * positive.
 */
using UnityEngine;
using Logic;

public class SkillIcon : MonoBehaviour
{
    public UITexture icon;
    public UILabel levelLabel;
    public UISprite iconFrame;
    public UISprite iconSelect;
	private Animation	effect;
	public Texture emptySkill;
    /// <summary>
    /// Shared by all SkillIcons; SetSelected(true) sets it, and nothing here clears it.
    /// </summary>
    public static SkillIcon selectedIcon;
    
    public int skillId;
    public int skillLevel;
    
	/// <summary>
	/// The 0 names are used for active skills and the 1 names for all other skills.
	/// </summary>
	public string skillFrameName0 = (string)"方形框70";
    public string skillFrameName1 = (string)"圆形框70";
    public string skillSelectName0 = (string)"方形选中框";
    public string skillSelectName1 = (string)"圆形选中框";
    private string rid = string.Empty;
    private UIDragItem dragItem;
    public delegate void SkillIconSelected(int id);

    public static SkillIconSelected skillIconSelect;
    void Awake()
    {
		Scheduler.Call(
			new Scheduler.SafeCallFunc(delegate()
			{
				// Expects a UIDragItem already on this object; the next line dereferences it.
				dragItem = gameObject.GetComponent<UIDragItem>();
				dragItem.size = new Vector2(50.0f, 50.0f);
			}));
    }
    
    void OnClick()
    {
		SoundPlay.Play("ef_btn_011", false, false);
		
		// Clicking the icon that is already selected, or an empty slot, only plays the sound.
		if (selectedIcon == this || skillId == 0)
        {
            return;
        }
        
        if (skillIconSelect != null)
        {
            skillIconSelect(skillId);
        }
        
        SetSelected(true);
    }
    
    public void SetSelected(bool selected)
    {
        if (selected)
        {
            selectedIcon = this;
            iconSelect.gameObject.SetActive(true);

            if (SkillM.IsActiveSkill(skillId))
            {
                iconSelect.spriteName = skillSelectName0;
            }
            else
            {
                iconSelect.spriteName = skillSelectName1;
            }
        }
        else
        {
            iconSelect.gameObject.SetActive(false);
        }
    }
    
    public void InitSkill(string rid, int skillId)
    {
        // rid must be set before UpdateSkill, which resolves the character from it.
        this.rid = rid;
        this.skillId = skillId;
        SetupBackground(skillId);
        ResourceCtr.DownLoad(TextureLoader.GetSkillIconTexture(skillId), 
        delegate(UnityEngine.Object textrue) {
            if (icon != null)
            {
                icon.mainTexture = textrue as Texture;
            }
        }, ResourceCtr.PRIORITY.NORMAL);
        UpdateSkill(false);
        
        // Dragging is enabled only for active skills the character has at least one level of.
        if (SkillM.IsActiveSkill(skillId) && dragItem != null && skillLevel > 0)
        {
            dragItem.canDrag = true;
        }
    }
    
    public void InitSkill(string rid, IRow info)
    {
        this.rid = rid;
        this.skillId = info.Query<int>("skill_id");
        SetupBackground(skillId);
        ResourceCtr.DownLoad(TextureLoader.GetSkillIconTexture(skillId), 
        delegate(UnityEngine.Object textrue) {
            if (icon != null)
            {
                icon.mainTexture = textrue as Texture;
            }
        }, ResourceCtr.PRIORITY.NORMAL);
        
        // The row also names the arrow children to reveal.
        SetupArrow(info.Query<string>("arrow"));

        UpdateSkill(false);
        
        if (SkillM.IsActiveSkill(skillId) && dragItem != null && skillLevel > 0)
        {
            dragItem.canDrag = true;
        }
    }
    
    private void SetGrayEffect()
    {
		// Unity's overloaded equality reports destroyed components as null, which guards callbacks
		// arriving after destruction.
		if(this == null) return;
		
		bool enable = SkillM.IsSkillEnable(skillId);
		// Gray only when the skill is disabled and the player's own fixed level is zero or below.
		if( !enable && ME.user.GetFixedSkill(skillId) <= 0 )
		{
			GrayCtr.StartGray(gameObject);
			iconSelect.color = new Color(1, 1, 1, 1);
		}else{			
			GrayCtr.StopGray(gameObject);
		}
    }
    
    void SetupBackground(int skillId)
    {
		if (SkillM.IsActiveSkill(skillId))
        {
            iconFrame.spriteName = skillFrameName0;
        }
        else
        {
			// Non-active skills start with the emptySkill texture until the download callback
			// replaces it.
			icon.mainTexture = emptySkill;
            iconFrame.spriteName = skillFrameName1;
        }
    }
    
    public void UpdateSkill(bool showEffect)
    {
		if(this == null) return;
		
		Char ch = Rid.FindObjectByRid(rid) as Char;
		
		int oldSkillLevel = skillLevel;
		skillLevel = ch.GetFixedSkill(skillId);
		
        // Zero means the character lacks the skill, so the label is cleared and dragging is
        // disabled.
        if (skillLevel == 0)
        {
            levelLabel.text = string.Empty;
            if (dragItem != null)
            {
                dragItem.canDrag = false;
            }
        }
        else
        {
            int original = ch.GetSkill(skillId);
            // Example: base 3 with fixed 5 gives increment 2 and label "3+2"; equal values show
            // just "3".
            int increment = skillLevel - original;
            
			// Plays the pulse only when the new base level is exactly one above the previously
			// stored fixed level.
			if (showEffect && original - oldSkillLevel == 1)
			{
				ScaleFade sf = ScaleFade.Get(U3DUtil.FindChildDeep(gameObject, "Icon"));
				sf.colorSpeed = 1.3f;
				sf.spot = 0.7f;
				sf.StartFade();
            }
            
            if (increment == 0)
            {
                levelLabel.text = (original).ToString();
            }
            else
            {
                levelLabel.text = (original).ToString() + "+" + (increment).ToString();   
            }
            
            if (SkillM.IsActiveSkill(skillId) && dragItem != null)
            {
                dragItem.canDrag = true;
            }
        }
		
        SetGrayEffect();
    }
    
    void SetupArrow(string ArrowInfo)
    {
        // An empty string means no arrows to show.
        if (ArrowInfo == string.Empty)
        {
            return;
        }
        
        // Comma-separated child names; each one found under this object is activated, and unknown
        // names are skipped.
        string[] arrows = ArrowInfo.Split(",".ToCharArray());
        foreach (string node in arrows)
        {
            ShowArrow(node);
        }
    }

	private void ShowArrow(string arrow)
    {
        GameObject arrowObj = U3DUtil.FindChild(gameObject, arrow);
        if (arrowObj != null)
        {
           arrowObj.SetActive(true);
        }
    }
}
