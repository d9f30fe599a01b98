/*
 * Debug teleport window with two actions, each sent to the server as an admin command: move to a
 * position inside the current room, or enter another room by its number.
 */
using UnityEngine;
using System;
using Logic;
using static Logic.Operation;

public class GDFly:MonoBehaviour
{
	private float windowW;
	private float windowH;
	private string targetPos = "1-1-0";
	private string targetRno = "980";
	private void OnGUI()
	{
		windowW = Screen.width - 60;
		windowH = Screen.height - 60; 
		GUI.Window(3,new Rect((Screen.width - windowW)/2,(Screen.height - windowH)/2,windowW,windowH), DrawWindow,"快速传送");
	}
	
	private void DrawWindow(int id)
	{
		if(GUI.Button(new Rect(windowW-80,10,60,40),"关闭"))
		{
			Destroy(this);
			return ;
		} 
		GUI.Label(new Rect(10,20,100,20),"本房间内移动");
		targetPos = GUI.TextField(new Rect(120,20,100,20),targetPos);
		if(GUI.Button(new Rect(230,20,60,20),"确定"))
		{
			// The target room comes from AroundM's current_room/rno (0 if absent), and the
			// position text, for example 1-1-0, is sent exactly as typed.
			Communicate.Send2GS("CMD_ADMIN_TRANSFER", Operation.PackArgs("source",ME.user.domain.GetDomainAddress(),"target",AroundM.dbase.Query("current_room/rno",0),"pos" ,targetPos,"direction" ,0));  
		}

		GUI.Label(new Rect(10,70,100,20),"进入房间");
		targetRno = GUI.TextField(new Rect(120,70,100,20),targetRno);
		if(GUI.Button(new Rect(230,70,60,20),"确定"))
		{ 
			// The room number is converted to an int, and the position is left empty.
			Communicate.Send2GS("CMD_ADMIN_FLY_TO", Operation.PackArgs("target",Convert.ToInt32(targetRno),"pos" ,string.Empty,"direction" ,0));  
		}
	}
}
