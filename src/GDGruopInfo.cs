/*
 * Debug window that sets one property of the player's group per click: level, money, experience or
 * replacer rid. All four use the same CMD_DEBUG_SET_GROUP_INFO command, which pairs a field name
 * with a value.
 */
using UnityEngine;
 
using Logic;
using static Logic.Operation;
using System;

 

public class GDGruopInfo : MonoBehaviour
{

	float windowW;
	float windowH;
	string GroupLevel = "1";
	string GroupMoney = "0";
	string GroupExp = "0";
	string GroupReplaecerRid = string.Empty;
	
	void OnGUI()
	{
		windowW = Screen.width - 60;
		windowH = Screen.height - 60; 
		GUI.Window(3,new Rect((Screen.width - windowW)/2,(Screen.height - windowH)/2,windowW,windowH), DrawWindow,"联盟功能");
	}

	void DrawWindow(int id)
	{					
		if ( GUI.Button(new Rect( windowW - 80 , 10, 60, 40), "关闭"))
		{
			Destroy(this);
			return ;
		}

		// The label, input and button rects of a row share a y and are moved down 50 together,
		// which keeps the rows aligned.
		Rect r = new Rect(190,40,100,40);
		Rect leftRect = new Rect(10,40,60,40);
		Rect inputRect = new Rect(80,50,100,20);
		GUI.Label(new Rect(10,20,120,20), "设置联盟属性：");
		GUI.Label(leftRect, "等级：");
		GroupLevel = GUI.TextField(inputRect,GroupLevel);
		if(GUI.Button(r, "设置等级"))
		{
			// Level, money and exp go through Convert.ToInt32, so non-numeric or overflowing text
			// throws before anything is sent.
			Communicate.Send2GS("CMD_DEBUG_SET_GROUP_INFO", Operation.PackArgs("field", "level" , "value" , Convert.ToInt32(GroupLevel)));
		}
		r.y += 50;
		leftRect.y += 50;
		inputRect.y += 50;
		GUI.Label(leftRect, "金钱：");
		GroupMoney = GUI.TextField(inputRect,GroupMoney);
		if(GUI.Button(r, "设置金钱"))
		{
			Communicate.Send2GS("CMD_DEBUG_SET_GROUP_INFO", Operation.PackArgs("field", "money" , "value" , Convert.ToInt32(GroupMoney)));
		}
		r.y += 50;
		leftRect.y += 50;
		inputRect.y += 50;
		GUI.Label(leftRect, "经验：");
		GroupExp = GUI.TextField(inputRect,GroupExp);
		if(GUI.Button(r, "设置经验"))
		{
			Communicate.Send2GS("CMD_DEBUG_SET_GROUP_INFO", Operation.PackArgs("field", "exp" , "value" , Convert.ToInt32(GroupExp)));
		}
		r.y += 50;
		leftRect.y += 50;
		inputRect.y += 50;
		GUI.Label(leftRect, "替代者：");
		GroupReplaecerRid = GUI.TextField(inputRect,GroupReplaecerRid);
		if(GUI.Button(r, "设置替代者"))
		{
			// The replacer rid is the only value sent as a string.
			Communicate.Send2GS("CMD_DEBUG_SET_GROUP_INFO", Operation.PackArgs("field", "replacer_rid" , "value" , GroupReplaecerRid));
		}
		
		r.y += 50;
		leftRect.y += 50;
		inputRect.y += 50;
	}
}
