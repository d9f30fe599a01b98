/*
 * Full-screen debug window for building a test battle, where each monster gets a class id and a
 * numbered list of per-round skill ids that are edited in place and checked against PropertyM and
 * SkillM for a display name. The monsters dictionary, keyed from 1, holds for each monster a
 * string-keyed map with an int under class_id and an optional Dictionary<int, int> under skills.
 * StartCombat converts that state into an LPC mapping and sends it to the server.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using Logic;
using static Logic.Operation;
using Logic.LPC;

public class GDCombatInfo : MonoBehaviour
{

	float windowW;
	float windowH;
	Dictionary< int,Dictionary<string ,object > > monsters = new Dictionary<int, Dictionary<string, object>>();
	void OnGUI()
	{
		windowW = Screen.width;
		windowH = Screen.height; 
		GUI.Window(1000,new Rect((Screen.width - windowW)/2,(Screen.height - windowH)/2,windowW,windowH), DrawWindow,"战场设置");
	}

	void DrawWindow(int id )
	{		
		GUI.backgroundColor = Color.gray;
		// Drawing the same box ten times stacks its translucent fill, so the backdrop is more
		// opaque.
		for(int i = 0 ;i < 10 ;i ++)
		{
			GUI.Box(new Rect(1,20,windowW - 2  ,windowH),string.Empty);			
		}
		if ( GUI.Button(new Rect( windowW - 80 , 20, 60, 20), "关闭"))
		{
			Destroy(this);
			return ;
		}
		float y = 40;
		// Only keys 1 to 10 are drawn, and each drawn monster takes 60 pixels of height.
		for(int i = 1 ;i <=10 ; i ++)
		{
			if(!monsters.ContainsKey(i))
			{
				continue;				
			}
			Dictionary<string ,object> monster = monsters[i];
			int classId = monster.ContainsKey("class_id")?(int)monster["class_id"]:0;
			GUI.Label(new Rect(20, y + 5, 100, 20), "class_id：");			
			int newClassId;
			// Invalid text keeps the previous class id, so the stored value is always an int.
			// Writing it back on every draw also creates class_id 0 for a new monster, which
			// StartCombat then reads.
			monster["class_id"] = int.TryParse(GUI.TextField(new Rect(80, y + 5, 80, 20),classId.ToString()), out newClassId) ? newClassId : classId;
			LPCValue nameValue = PropertyM.BasicQuery((int)monster["class_id"],"name");
			if(nameValue == null || !nameValue.IsString)
			{
				GUI.Label(new Rect(170, y + 5, 100, 20), "(不存在)");
			}else
			{
				GUI.Label(new Rect(170, y + 5, 100, 20), "(" + nameValue.AsString + ")");
			}
			if(GUI.Button(new Rect(300, y + 5, 120, 20), "添加回合策略"))
			{
				if(!monster.ContainsKey("skills"))
				{
					monster["skills"] = new Dictionary<int, int>();
				}
				Dictionary<int ,int> skills = monster["skills"] as Dictionary<int, int>;
				// Rounds are numbered from 1, so with two entries this adds key 3 holding skill id
				// 0.
				skills[skills.Count + 1] = 0;
			}
			if(monster.ContainsKey("skills"))
			{				
				Dictionary<int ,int> skills = monster["skills"] as Dictionary<int, int>;
 				for(int j = 1 ;j <= skills.Count ;j ++)
 				{
					int skillId;
					// Skill field j sits at x = 10 + (j - 1) * 150, so the third field is at 310
					// and its name label at 370.
					skills[j] = int.TryParse(GUI.TextField(new Rect(10 + (j-1)*150, y + 30, 60, 20),skills[j].ToString()), out skillId) ? skillId : skills[j];
					Dbase skillInfo = SkillM.GetSkillInfo(skills[j]);
					if(skillInfo == null || skillInfo.Query("name",string.Empty) == string.Empty)
					{
						GUI.Label(new Rect(10 + (j-1)*150+60, y + 30, 80, 20), "(不存在)");
					}else
					{
						GUI.Label(new Rect(10 + (j-1)*150+60, y + 30, 80, 20), string.Format("({0})",skillInfo.Query("name",string.Empty)));
					}
 				}
			}
			y += 60;
		}
		if(GUI.Button(new Rect(10, y, 80, 40), "添加怪物")) 
		{
			List<int> m = new List<int>(monsters.Keys);
			// A new monster takes key Count + 1, so after clearing, numbering restarts at 1.
			monsters[m.Count + 1] = new Dictionary<string, object>();
		}
		if(GUI.Button(new Rect(100, y, 80, 40), "清空怪物")) 
		{
			monsters.Clear();
		}
		if(GUI.Button(new Rect(200, y, 100, 60), "开启战斗"))
		{
			StartCombat();
		}
	}
	void StartCombat()
	{
		LPCValue monstersValue = LPCValueFactory.CreateMapping();
		foreach(int index in monsters.Keys)
		{
			monstersValue.AsMapping[index] = LPCValueFactory.CreateMapping();
			monstersValue.AsMapping[index].AsMapping["class_id"] = LPCValueFactory.Create((int)monsters[index]["class_id"]);
			// A monster without strategies still gets an empty skills mapping.
			monstersValue.AsMapping[index].AsMapping["skills"] = LPCValueFactory.CreateMapping();
			if(!monsters[index].ContainsKey("skills"))
			{
			}else
			{
				Dictionary<int ,int> skills = monsters[index]["skills"] as Dictionary<int, int>;
				foreach(int key in skills.Keys)
				{
					monstersValue.AsMapping[index].AsMapping["skills"].AsMapping[key] = LPCValueFactory.Create(skills[key]);
				}
			}
		}
		Communicate.Send2GS("CMD_START_DEBUG_COMBAT",Operation.PackArgs("monsters", monstersValue));
	}
}
