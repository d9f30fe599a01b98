/*
 * Debug window for instance commands: enter one by name, finish it, switch combat off or on, open
 * all, enter a room by number, trigger an event, or jump to a leader or boss room. Each button
 * sends one server command, and the name and room text persist in fields between frames.
 */
using UnityEngine;
using System;
using Logic;
using static Logic.Operation;

public class GDInstance : MonoBehaviour
{

	float windowW;
	float windowH;
	string instanceName = "";
	string instanceRno = "0";
	string instanceEvent = string.Empty;
	void OnGUI()
	{
		windowW = Screen.width - 60;
		windowH = Screen.height - 60; 
		GUI.Window(3,new Rect((Screen.width - windowW)/2,(Screen.height - windowH)/2,windowW,windowH), DrawWindow,"副本功能");
	}

	void DrawWindow(int id)
	{					
		if ( GUI.Button(new Rect( windowW - 80 , 10, 60, 40), "关闭"))
		{
			Destroy(this);
			return ;
		}
		Rect r = new Rect(10,20,80,40);
		instanceName = GUI.TextField(new Rect(100, r.y + 10, 120, 20),instanceName);
		if( GUI.Button(r,"进入副本"))
		{
			Communicate.Send2GS("CMD_DEBUG_ENTER_INSTANCE" ,Operation.PackArgs("instance_name",instanceName));
		}
		r.y += 50;
		
		if( GUI.Button(r,"通关副本"))
		{
			Communicate.Send2GS("CMD_DEBUG_END_INSTANCE" ,Operation.PackArgs());
		}
		r.y += 50;
		
		if( GUI.Button(r,"禁止战斗"))
		{
			// Environment values are sent as the strings "1" and "0", not as ints, and open_all
			// sends an empty string.
			Communicate.Send2GS("CMD_ADMIN_MODIFY_ENV", Operation.PackArgs("env_var","disable_combat" , "env_value" , "1"));
		}
		r.y += 50;

		if( GUI.Button(r,"允许战斗"))
		{			
			Communicate.Send2GS("CMD_ADMIN_MODIFY_ENV", Operation.PackArgs("env_var","disable_combat" , "env_value" ,"0"));
		}
		r.y += 50;
		
		if( GUI.Button(r,"副本全开"))
		{
			Communicate.Send2GS("CMD_ADMIN_MODIFY_ENV", Operation.PackArgs("env_var","open_all" , "env_value" , string.Empty));
		}    
		r.y += 50;
		
		instanceRno = GUI.TextField(new Rect(100, r.y + 10, 120, 20),instanceRno);
		if( GUI.Button(r,"进入房间"))
		{
			Communicate.Send2GS("CMD_DEBUG_ENTER_INSTANCE_ROOM" ,Operation.PackArgs("rno",Convert.ToInt32(instanceRno)));
		}
		r.y += 50;

		GUI.Label(new Rect(100, r.y + 10, 40, 20), "副本:");
		// The event row rebinds instanceName and instanceRno, the same fields edited by the
		// enter-instance and enter-room rows, so a value typed in one row appears in the other.
		instanceName = GUI.TextField(new Rect(140, r.y + 10, 120, 20),instanceName);
		GUI.Label(new Rect(270, r.y + 10, 40, 20), "房间:");
		instanceRno = GUI.TextField(new Rect(310, r.y + 10, 120, 20),instanceRno);
		GUI.Label(new Rect(440, r.y + 10, 40, 20), "事件:");
		instanceEvent = GUI.TextField(new Rect(480, r.y + 10, 120, 20),instanceEvent);
		if( GUI.Button(r,"触发事件"))
		{
			Communicate.Send2GS("CMD_DEBUG_ASSIGN_INSTANCE_EVENT", Operation.PackArgs("instance_name",instanceName,"rno",Convert.ToInt32(instanceRno),"event" , instanceEvent));
		}
		r.y += 50;
		
		if( GUI.Button(r,"进入明怪房间"))
		{
			// The same command serves both rooms, with is_boss 0 here and 1 in the next button.
			Communicate.Send2GS("CMD_DEBUG_FLY_TO_INSTANCE_LEADER", Operation.PackArgs("is_boss",0));
		}
		r.y += 50;
		
		if( GUI.Button(r,"进入BOSS房间"))
		{			
			Communicate.Send2GS("CMD_DEBUG_FLY_TO_INSTANCE_LEADER", Operation.PackArgs("is_boss",1));			
		}
		r.y += 50;
	}
}
