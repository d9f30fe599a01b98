/*
 * Debug window for god-kingdom features, laid out as a vertical column of buttons that each send
 * one server command. Three of them take a value from the text field to their right.
 */
using UnityEngine;
using Logic;
using static Logic.Operation;
using System;
 

public class GDGodKingdom : MonoBehaviour
{

	float windowW;
	float windowH;
	string GodRank = string.Empty;
	string GodSkillid = string.Empty;
	string RuleType = "1";

	void OnGUI()
	{
		windowW = Screen.width - 60;
		windowH = Screen.height - 60; 
		GUI.Window(3,new Rect((Screen.width - windowW)/2,(Screen.height - windowH)/2,windowW,windowH), DrawWindow,"神国功能");
	}

	void DrawWindow(int id)
	{					
		if ( GUI.Button(new Rect( windowW - 80 , 10, 60, 40), "关闭"))
		{
			Destroy(this);
			return ;
		}
		
		// Each row steps down 50 pixels. A text field at r.y + 10 with height 20 is centred beside
		// the 40-high button.
		Rect r = new Rect(10,20,100,40);
		
		GodRank = GUI.TextField(new Rect(120, r.y + 10, 120, 20), GodRank);
		if( GUI.Button(r,"设置魔神头衔"))
		{
			// The rank is sent as typed text. The skill id and rule type below go through
			// Convert.ToInt32 and throw on non-integer text, so those sends are skipped.
			Communicate.Send2GS("CMD_CHOICE_GOD_RANK", Operation.PackArgs("god_rank" ,GodRank));
		}
		r.y += 50;

		if( GUI.Button(r,"点燃神火"))
		{
			Communicate.Send2GS("CMD_LIGHT_USER_GOD_FIRE", Operation.PackArgs());
		}
		r.y += 50;
		
		if( GUI.Button(r,"开启神战"))
		{
			Communicate.Send2GS("CMD_START_GOD_COMBAT", Operation.PackArgs());
		}
		r.y += 50;
		
		GodSkillid = GUI.TextField(new Rect(120, r.y + 10, 120, 20), GodSkillid);
		if( GUI.Button(r,"设置神技技能id"))
		{
			Communicate.Send2GS("CMD_SET_GOD_SKILL_ID", Operation.PackArgs("skill_id" ,Convert.ToInt32(GodSkillid)));
		}
		r.y += 50;
		
		RuleType = GUI.TextField(new Rect(120, r.y + 10, 120, 20), RuleType);
		if( GUI.Button(r,"升级神技法则"))
		{
			Communicate.Send2GS("CMD_UPGRADE_GOD_SKILL_RULE", Operation.PackArgs("rule_type" ,Convert.ToInt32(RuleType)));
		}
		r.y += 50;
		
		if( GUI.Button(r,"开启神恩赐福"))
		{
			Communicate.Send2GS("CMD_START_GOD_GRACE", Operation.PackArgs());
		}
		r.y += 50;
		
		if( GUI.Button(r,"获取神国记录"))
		{
			Communicate.Send2GS("CMD_GET_GOD_KINGDOM_LOG", Operation.PackArgs());
		}
		r.y += 50;
		
	}
}
