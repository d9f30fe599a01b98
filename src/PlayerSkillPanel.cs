/*
 * Builds the current player's skill panel. Awake indexes the child slots of skillIcons by their
 * numeric names. It then places an icon prefab in each slot listed by the config rows for the
 * player's style plus skillType, and registers refresh hooks for skill changes. UpdateSkills asks
 * every SkillIcon to recompute its level. ShowDefaultSkill selects either the last clicked skill
 * or the one with the lowest level-1 requirement, and reports it to SkillPanelController.
 */
using UnityEngine;
using System.Collections.Generic;
using Logic;
using static Logic.Operation;

public class PlayerSkillPanel : MonoBehaviour
{
    public string skillType;
    public GameObject iconPrefab;
    public GameObject skillIcons;
    private string skillOwnerRid;
    
    /// <summary>
    /// Slot number, parsed from the child object's name, mapped to the slot object; InitSkills
    /// looks slots up here by the config's pos.
    /// </summary>
    private Dictionary<int, GameObject> skillPos = new Dictionary<int, GameObject>();
    /// <summary>
    /// Zero means no skill has been clicked yet; ShowDefaultSkill then picks one itself.
    /// </summary>
    private int defaultSkill;

	private IRow[] skills;

    void Awake()
    {
		Scheduler.Call(
			new Scheduler.SafeCallFunc(delegate()
			{
				foreach (Transform node in skillIcons.transform)
				{
					// Every child name must be an integer or int.Parse throws, and two children
					// with the same number make Add throw.
					int pos = int.Parse(node.gameObject.name);
					skillPos.Add(pos, node.gameObject);
				}
				
				// Must run after skillPos is filled, because InitSkills indexes skillPos by each
				// row's pos.
				InitSkills();
				
				// Both hooks are keyed by the instance id so OnDestroy can remove exactly this
				// panel's registrations.
				Logic.ME.user.dbase.RegisterTriggerField(gameObject.GetInstanceID().ToString(), new string[1] { "skills" }, new Task(UpdateSkills));
				Logic.MsgM.RegisterDoneHook("MSG_DELETE_SKILL", this.gameObject.GetInstanceID().ToString(), 
				delegate(string cmd, Logic.LPC.LPCValue para)
				{
					UpdateSkills();
				});
				
				gameObject.SetActive(false);
			}));
    }
    
    void OnDestroy()
    {
		Scheduler.Call(
			new Scheduler.SafeCallFunc(delegate()
			{
				// The trigger field is removed only while ME.isInGame holds; the message hook is
				// removed either way.
				if (ME.isInGame)
				{
					ME.user.dbase.RemoveTriggerField(gameObject.GetInstanceID().ToString());
				}
				Logic.MsgM.RemoveDoneHook("MSG_DELETE_SKILL", this.gameObject.GetInstanceID().ToString());
			}));
    }

	/// <summary>
	/// Adapter that gives the parameterless refresh the signature the Task callback needs.
	/// </summary>
	void UpdateSkills(object para, params object[] args)
	{
		UpdateSkills();
	}
	
	public void UpdateSkills()
	{
	    foreach (GameObject node in skillPos.Values)
	    {
	        SkillIcon skillicon = node.GetComponentInChildren<SkillIcon>();
	           
            if (skillicon != null)
            {
                skillicon.UpdateSkill(true);
            }
	    }
	}

    void InitSkills()
    {
        skillOwnerRid = ME.GetRid();
        
        int style = ME.user.Query<int>("style");
		string styleEN = PlayerStyle.DescEN(style);
		// The department key is the style's English description with skillType appended directly,
		// no separator.
		skills = GameConfig_skill_pos.FindByDepartment(styleEN + skillType);
		
		foreach (IRow row in skills)
		{
			int pos = row.Query<int>("pos");
			// A row whose pos has no matching slot makes this indexer throw KeyNotFoundException.
			GameObject xObj = GameObjectLoader.Instantiate(iconPrefab, skillPos[pos].transform);
			SkillIcon skillIcon = xObj.GetComponent<SkillIcon>();
			if (skillIcon != null)
			{
				skillIcon.InitSkill(skillOwnerRid, row);
			}
			
			// Clicking remembers the skill so a later ShowDefaultSkill reselects it instead of
			// choosing by level.
			xObj.AddComponent<CButton>().ClickHandler +=
                delegate(GameObject sender)
                {
                    defaultSkill = xObj.GetComponent<SkillIcon>().skillId;
                };
		}
    }
    
    public void ShowDefaultSkill()
    {
        // Example: requirement levels 10, 5, 5 select the first 5, since only a strictly lower
        // level replaces the current pick.
        if (defaultSkill == 0)
        {
            int value = int.MaxValue;
            SkillIcon selectIcon = null;
            
            foreach (GameObject node in skillPos.Values)
            {
                SkillIcon skillicon = node.GetComponentInChildren<SkillIcon>();
                
                if (skillicon != null && skillicon.skillId > 0)
                {
                    int level = SkillM.GetRequireLevel(skillicon.skillId, 1);
                    if (value > level)
                    {
                        value = level;
                        defaultSkill = skillicon.skillId;
                        selectIcon = skillicon;
                    }
                }
            }
        
            // Still called when no icon qualifies, passing 0.
            SkillPanelController.singleton.SkillIconSelect(defaultSkill);
            
            if (selectIcon != null)
            {
                selectIcon.SetSelected(true);
            }
        }
        else
        {
            SkillPanelController.singleton.SkillIconSelect(defaultSkill);
            
            foreach (GameObject node in skillPos.Values)
            {
                SkillIcon skillicon = node.GetComponentInChildren<SkillIcon>();
                
                // Only the first icon with the remembered id is marked selected.
                if (skillicon != null && skillicon.skillId > 0 && skillicon.skillId == defaultSkill)
                {
                    skillicon.SetSelected(true);
                    break;
                }
            }
        }
    }
}
