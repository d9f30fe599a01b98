/*
 * Debug window for the library. It extends a floor paid with gems or with skill learn points, sets
 * the player's skill learn points, and claims the bonus for an extended floor.
 */
using UnityEngine;
using System;
using Logic;
using static Logic.Operation;

public class GDLibrary : MonoBehaviour
{

	float windowW;
	float windowH;
	string FloorNum = "1";
	string SkillLearnPoint = "100000";
	
	void OnGUI()
	{
		windowW = Screen.width - 60;
		windowH = Screen.height - 60; 
		GUI.Window(3,new Rect((Screen.width - windowW)/2,(Screen.height - windowH)/2,windowW,windowH), DrawWindow,"古代图书馆");
	}
	
	void DrawWindow(int id)
	{					
		if ( GUI.Button(new Rect( windowW - 80 , 10, 60, 40), "关闭"))
		{
			Destroy(this);
			return ;
		}
		
		Rect r = new Rect(10,90,100,40);
		
		GUI.Label(new Rect(10, 20, 100, 20),"扩建图书馆");
		GUI.Label(new Rect(10, 60, 100, 20),"层数（1-5）");
		FloorNum = GUI.TextField(new Rect(120,60,60, 20),FloorNum);
		if( GUI.Button( r,"钻石扩建"))
		{
			// Any integer typed here is sent as floor_num, and the range shown on the label is not
			// checked.
			Communicate.Send2GS("CMD_EXTEND_LIBRARY" ,Operation.PackArgs("floor_num",Convert.ToInt32(FloorNum),"type" ,"gem"));
		}
		r.x += 110;

		if( GUI.Button( r,"学习精华扩建"))
		{
			Communicate.Send2GS("CMD_EXTEND_LIBRARY" ,Operation.PackArgs("floor_num",Convert.ToInt32(FloorNum),"type" ,"skill_learn_point"));
		}
		
		GUI.Label(new Rect(10, 150, 100, 20),"设置学习精华");
		SkillLearnPoint = GUI.TextField(new Rect(10,180,60, 20),SkillLearnPoint);
		if( GUI.Button( new Rect(100,170,60,40),"设置"))
		{
			// The attribute is changed on the player's own domain address through the generic
			// admin attribute command.
			Communicate.Send2GS("CMD_ADMIN_MODIFY_ATTRIB" ,Operation.PackArgs("target_address",ME.user.domain.GetDomainAddress(),"field" ,"skill_learn_point","value",Convert.ToInt32(SkillLearnPoint)));			
		}
		

		GUI.Label(new Rect(10, 220, 100, 20),"层数（1-5）");
		// This field is bound to the same FloorNum as the extend row, so both fields always show
		// the same floor.
		FloorNum = GUI.TextField(new Rect(10,250,60, 20),FloorNum);

		if( GUI.Button(new Rect(10,280,120,40),"领取扩建奖励"))
		{
			Communicate.Send2GS("CMD_GET_EXTEND_LIBRARY_BONUS", Operation.PackArgs("index",Convert.ToInt32(FloorNum)));
		}
	}
}
