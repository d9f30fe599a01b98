/*
 * A lockable, draggable skill slot for skill configuration. Awake adds a UIDragItem using the icon
 * and hides the icon. SetActive locks or unlocks the slot and swaps the arrow sprite. SetSkill
 * fills an unlocked slot, loads its texture asynchronously and turns dragging on. A click reports
 * the skill through the static skillIconSelect delegate and records the slot in selectedIcon.
 */
using UnityEngine;
using Logic;

public class SkillConfigIcon : MonoBehaviour
{
	/// <summary>
	/// Shared by all instances; holds the most recently clicked slot.
	/// </summary>
	public static SkillConfigIcon selectedIcon;
	public UITexture icon;
	public GameObject lockIcon;
	public UISprite arrow;
	public GameObject frame;
	public GameObject selectOb;
	public int skillId;
	public bool isActive;
	
	private UIDragItem dragItem;
    public delegate void SkillIconSelected(int id);
    public static SkillIconSelected skillIconSelect;
    
    void Awake()
    {
		Scheduler.Call(
			new Scheduler.SafeCallFunc(delegate()
			{
				dragItem = gameObject.AddComponent<UIDragItem>();
				dragItem.icon = icon;
				dragItem.size = new Vector2(50.0f, 50.0f);
				ShowIcon(false);
			}));
    }
	
	void OnClick()
	{
		// Empty slots ignore clicks, so no callback or sound fires.
		if( skillId <= 0 ) return;
	    if (skillIconSelect != null)
	    {
	        skillIconSelect(skillId);
	    }
	    selectedIcon = this;
        selectedIcon.SetClicked(true);
		
		SoundPlay.Play("ef_btn_010", false, false, SoundPlay.SoundPlayMode.INTERRUPT);
	}
	
	public void SetClicked(bool selected)
	{
		if (selected)
		{
		    selectOb.SetActive(true);
		}
		else
		{
		    selectOb.SetActive(false);
		}
	}
	
	public void SetActive(bool active)
	{
	    isActive = active;
	    if (active)
	    {
            if (arrow != null)
            {
                arrow.spriteName = "设置箭头";
            }
            lockIcon.gameObject.SetActive(false);
        }
        else
        {
            // Locking disables dragging, but unlocking does not re-enable it; only SetSkill with a
            // nonzero id does.
            if (dragItem != null)
            {
                dragItem.canDrag = false;
            }
            
            if (arrow != null)
            {
                arrow.spriteName = "设置箭头（置灰）";
            }
            lockIcon.gameObject.SetActive(true);
            ShowIcon(false);
        }
	}
	
	public void SetSkill(int skillId)
	{
	    // A locked slot ignores SetSkill and keeps its previous skillId.
	    if (!isActive)
	    {
	        return;
	    }
	    
	    this.skillId = skillId;
	    if (skillId == 0)
	    {
            ShowIcon(false);
            if (dragItem != null)
            {
                dragItem.canDrag = false;
            }
        }
        else
        {
            ShowIcon(true);
            // The hint effect appears only while the icon is visible and NewBie.Step is below
            // 1400.
            if( icon != null && icon.gameObject.activeInHierarchy && NewBie.Step < 1400 )
            {
                EffectHintTool.Get(gameObject).ShowEffect();
            }
            // The texture arrives asynchronously, so the callback rechecks that icon still exists.
            ResourceCtr.DownLoad(TextureLoader.GetSkillIconTexture(skillId),
            delegate(UnityEngine.Object textrue) {
                if (icon != null)
                {
                    icon.mainTexture = textrue as Texture;
                }
            }, ResourceCtr.PRIORITY.NORMAL);
            
            if (dragItem != null)
            {
                dragItem.canDrag = true;
            }
        }
	}
	
	void ShowIcon(bool show)
	{
	    icon.gameObject.SetActive(show);
	    frame.SetActive(show);
	}
}
