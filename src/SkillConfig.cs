/*
 * Lets the player place skills in up to four slots of an object's skill tactics array, the "stac"
 * field of the object found by rid. InitSkillConfig binds the panel to a rid and registers a
 * trigger, so stac changes call UpdateStac to reload stac and the icons. Drag and drop handlers
 * hooked up in Start edit slots through SetSkillConfig. stac is only assigned in UpdateStac, so
 * InitSkillConfig must succeed before any drag edit.
 */
using UnityEngine;
using System.Collections.Generic;

using Logic;
using Logic.LPC;
using static Logic.Operation;

public class SkillConfig : MonoBehaviour
{
    public List<SkillConfigIcon> skillIcons;
    public Transform panel;
    private LPCArray stac;
    private string rid = string.Empty;
    private const byte maxSkillConfigNumber = 4;
    /// <summary>
    /// Panel x positions, indexed by slot count minus one: 4 slots give 0 and 1 slot gives 270.
    /// </summary>
    private int[] pos = new int[4] { 270, 180, 90, 0 };
    
    // Use this for initialization
    void Start()
    {
		Scheduler.Call(
			new Scheduler.SafeCallFunc(delegate()
			{
				foreach (SkillConfigIcon node in skillIcons)
				{
					UIDragItem dragItem = node.gameObject.GetComponent<UIDragItem>();
					if (dragItem == null)
					{
						dragItem = node.gameObject.AddComponent<UIDragItem>();
					}
					dragItem.dragEnd += ConfigIconDragEnd;
					dragItem.dropItemEvent += ConfigIconDrop;
				}
			}));
    }

    /// <summary>
    /// Detaches the trigger from the object rid now names, so stac changes stop calling into this
    /// component.
    /// </summary>
    void OnDestroy()
    {
		Scheduler.Call(
			new Scheduler.SafeCallFunc(delegate()
			{
				Property pro = Rid.FindObjectByRid(rid);
				if (pro != null)
				{
					pro.dbase.RemoveTriggerField("SkillConfig");
				}
			}));
    }
    
    /// <summary>
    /// Clears a slot when it is dragged away: the source resets to 0 only when the touch ends over
    /// some object that is not a config icon. Drops onto config icons are handled by
    /// ConfigIconDrop.
    /// </summary>
    void ConfigIconDragEnd(GameObject sender)
    {
        SkillConfigIcon config = sender.GetComponent<SkillConfigIcon>();           
                
        if (config == null || UICamera.currentTouch == null 
        || UICamera.currentTouch.current == null
        || UICamera.currentTouch.current.GetComponent<SkillConfigIcon>() != null)
        {
            return;
        }
        
        if (config != null)
        {
            config.SetSkill(0);
            SetSkillConfig(skillIcons.IndexOf(config), 0);
        }
    }
    
    /// <summary>
    /// An inactive target ignores the drop. The id comes from a SkillIcon, else a PetSkillIcon,
    /// else another config icon, in which case the two slots swap. With slot 0 holding 101 and slot
    /// 2 holding 205, dragging slot 2 onto slot 0 writes 101 to slot 2 and then 205 to slot 0,
    /// sending two commands.
    /// </summary>
    void ConfigIconDrop(GameObject item, GameObject icon)
    {
        SkillConfigIcon config = icon.GetComponent<SkillConfigIcon>();
        if (!config.isActive)
        {
            return;
        }
        
        int id = 0;
        
        SkillIcon skillicon = item.GetComponent<SkillIcon>();
        if (skillicon != null)
        {
            id = skillicon.skillId;
        }
        
        if (id == 0)
        {
            PetSkillIcon petskillicon = item.GetComponent<PetSkillIcon>();
            if (petskillicon != null)
            {
                id = petskillicon.skillId;
            }
        }
        
        if (id == 0 && item != icon)
        {
            SkillConfigIcon icon1 = item.GetComponent<SkillConfigIcon>();
            if (icon1 != null)
            {
                int skillId = config.skillId;
                id = icon1.skillId;
                
                icon1.SetSkill(skillId);
                SetSkillConfig(skillIcons.IndexOf(icon1), skillId);
            } 
        }
        
        if (id != 0 && config.skillId != id)
        {
            config.SetSkill(id);
            SetSkillConfig(skillIcons.IndexOf(config), id);
        }
		
		SoundPlay.Play("ef_btn_015", false, false);
    }
    
    /// <summary>
    /// Pads stac with zeros up to index, so index 3 on an empty array gives [0, 0, 0, skillId];
    /// CmdChangeSkillTactics then receives the whole array, not just one slot.
    /// </summary>
    void SetSkillConfig(int index, int skillId)
    {
        while (stac.Count <= index)
        {
            stac.Add(Logic.LPC.LPCValueFactory.Create(0));
        }
        
        stac[index] = Logic.LPC.LPCValueFactory.Create(skillId);
        
        LPCValue value = Logic.LPC.LPCValueFactory.CreateArray();
        value.AsArray = stac;
        CmdChangeSkillTactics.Go(rid, value);
    }
    
    public void InitSkillConfig(string rid)
    {
        // Removes the trigger from the previously bound object first, so only one object feeds the
        // panel; an unknown new rid stops here and leaves the icons unchanged.
        Property pro = Rid.FindObjectByRid(this.rid);
        if (pro != null)
        {
            pro.dbase.RemoveTriggerField("SkillConfig");
        }
        
        this.rid = rid;
        
        pro = Rid.FindObjectByRid(rid);
        if (pro == null)
        {
            return;
        }
        
        pro.dbase.RegisterTriggerField("SkillConfig", new string[] { "stac" }, new Task(delegate (object para, object[] list)
        {
            UpdateStac();
        }));
        
        // Both limits are fixed at 4: the panel sits at pos[3] = 0, icons past the fourth are
        // hidden, and the first four are cleared to 0 and enabled before loading.
        int max = 4;
        panel.localPosition = new Vector3(pos[max - 1], panel.localPosition.y, panel.localPosition.z);
        int actives = 4;
        
        for (int index = 0; index < skillIcons.Count; ++index)
        {
            if (index >= max)
            {
                skillIcons[index].gameObject.SetActive(false);
                continue;
            }
            else
            {
                skillIcons[index].gameObject.SetActive(true);
            }
            
            skillIcons[index].SetSkill(0);
            
            if (index < actives)
            {
                skillIcons[index].SetActive(true);
            }
            else
            {
                skillIcons[index].SetActive(false);
            }
        }
        
        UpdateStac(pro);
    }
    
    void UpdateStac()
    {
        Property pro = Rid.FindObjectByRid(rid);
        if (pro == null)
        {
            return;
        }
        
        UpdateStac(pro);
    }
    
    void UpdateStac(Property pro)
    {
        if (pro == null)
        {
            return;
        }
        
        int actives = 4;
        
        // Falls back to an empty array when nothing is stored. Entries past the fourth deactivate
        // their icon, and icons beyond stac's length keep what they showed.
        stac = GetSkillConfig(pro);
        if (stac == null)
        {
            stac = Logic.LPC.LPCValueFactory.CreateArray().AsArray;
        }
        
        if (stac.Count > 0)
        {
            for (int index = 0; index < stac.Count; ++index)
            {
                if (index < actives)
                {
                    skillIcons[index].SetSkill(stac[index].AsInt);
                }
                else
                {
                    skillIcons[index].SetActive(false);
                }
            }
        }
    }
    
    /// <summary>
    /// The player's own object (rid equal to ME's) gets 4 slots; for other objects, color 195, the
    /// value of ColorLPC.NC_GOLD, gets 3 and any other color gets 2.
    /// </summary>
    int GetMaxConfigNum(Property pro)
    {
        if (pro.GetRid() == Logic.ME.GetRid())
        {
            return maxSkillConfigNumber;
        }
        
        if (pro.Query<int>("color") == 195)
        {
            return maxSkillConfigNumber - 1;
        }
        else
        {
            return maxSkillConfigNumber - 2;
        }
    }
    
    /// <summary>
    /// Color 195 gives 3; otherwise it is the number of skills PetM.GetActiveSkill returns.
    /// </summary>
    int GetActiveConfigNum(Property pro)
    {
        if (pro.Query<int>("color") == 195)
        {
            return maxSkillConfigNumber - 1;
        }
        
        System.Collections.Generic.List<int> list = PetM.GetActiveSkill(pro);
        return list.Count;
    }
    
    LPCArray GetSkillConfig(Property pro)
    {
        if (pro == null || pro.Query("stac", true) == null)
        {
            return LPCValueFactory.CreateArray().AsArray;
        }
        
        return pro.Query("stac", true).AsArray;
    }
}
