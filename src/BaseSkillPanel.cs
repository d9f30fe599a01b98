/*
 * Drives the base skill tab: one SkillIcon for the player's profession skill plus a list of
 * BaseSkillIcon training slots. Start fills the main icon and subscribes to changes of the
 * player's "skills" field. It also subscribes to the group-info reply that sets the static
 * gangLevel, then requests that group info. OnDestroy removes both subscriptions. ShowDefaultSkill
 * looks up the profession skill id in skillIds, selects it, toggles the level label and fills the
 * training slots.
 */
using UnityEngine;
using System.Collections.Generic;
using Logic;
using Char = Logic.Char;
using System;

public class BaseSkillPanel : MonoBehaviour {
	public SkillIcon baseSkill;
	
	public List<BaseSkillIcon> items;
	
	/// <summary>
	/// Starts at -1; ShowDefaultSkill replaces it with the id mapped from the player's profession.
	/// </summary>
	private int skillId = -1;
	/// <summary>
	/// Read by BaseSkillIcon, which passes it into each skill description formula. The group-info
	/// hook caps it at 10, so a reported level 12 becomes 10.
	/// </summary>
	public static int gangLevel = 1;
	public static Dictionary<string, object> skillIds = GameUtil.NewMapping(
	"Vampire",	  	(int)20141,
	"Mummy",		(int)20142,
	"Witch",		(int)20143,
	"Cyclops",		(int)20144,
	"SoulSamurai",	(int)20145,
	"Fox",			(int)29000
	);
	
    void Start() 
    {
		InitSkills();
        // The trigger key is this object's instance id, and OnDestroy removes the trigger with the
        // same key.
        ME.user.dbase.RegisterTriggerField(gameObject.GetInstanceID().ToString(), new string[] { "skills"},new Task(delegate(object para, object[] list) { UpdateSkills(); }));
		MsgM.RegisterDoneHook("MSG_NOTIFY_GROUP_INFO", "BaseSkillPanel.cs",
			(string cmd, LPC.LPCValue para) => {
			gangLevel = Mathf.Min(para.AsMapping["value"].AsMapping["level"].AsInt,10);
		});
		Operation.CmdGroupInfo.Go();
	}

    private void InitSkills()
	{
        baseSkill.InitSkill(ME.GetRid(),skillId);
	}

	void OnDestroy()
	{
        Scheduler.Call(() =>
        {
		ME.user.dbase.RemoveTriggerField(gameObject.GetInstanceID().ToString());
		MsgM.RemoveDoneHook("MSG_NOTIFY_GROUP_INFO", "BaseSkillPanel.cs");
        });
	}

	
	public  void UpdateSkills()
    {
		baseSkill.UpdateSkill(true);
		
		SetLevelVisity();
	}
	
	public void ShowDefaultSkill()
	{
		int profession = ME.user.QueryAttrib("style");
		this.skillId = Convert.ToInt32(skillIds[PlayerStyle.DescEN(profession)]);
		SkillPanelController.singleton.InitUserSkillBtn();
		
		GameObject name =U3DUtil.FindChildDeep(this.gameObject,"Name");
		if (name != null)
		{
			UILabel label = name.GetComponent<UILabel>();
			if (label != null)
			{
				Dbase dbase = SkillM.GetSkillInfo(this.skillId);
				label.text = dbase.Query("name",string.Empty);
			}
		}
		
		SkillPanelController.singleton.SkillIconSelect(skillId);
		baseSkill.SetSelected(true);
		
		SetLevelVisity();
		
		SetTraningSkills();
	}
	
	void SetLevelVisity()
	{
		GameObject label =U3DUtil.FindChild(this.gameObject,"Label");
		if (label != null)
		{
			// The label is hidden while the profession skill is still at level 0.
			if (this.GetSkillLevel() == 0)
				label.SetActive(false);
			else
				label.SetActive(true);
		}
	}
	private int GetSkillLevel()
	{
		Char owner = Rid.FindObjectByRid(ME.GetRid()) as Char;
		int  profession =  ME.user.QueryAttrib("style");
		int id = Convert.ToInt32(skillIds[PlayerStyle.DescEN(profession)]);
		return owner.GetSkill(id);
	}
	
	void SetTraningSkills()
	{
		if (items != null)
		{
			for(int i=0;i<this.items.Count;i++)
			{
				BaseSkillIcon icon = items[i].GetComponent<BaseSkillIcon>();
				
				// Slots take ids from 1 upward by list position, so the first slot gets skill id 1
				// and the third gets 3.
				icon.InitSkill(i+1);
			}
		}
	}
}
