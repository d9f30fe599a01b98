/*
 * Debug combat panel: a centred window whose buttons toggle a status on the current player through
 * a debug script, set the server's combat result, or swap this panel for the GDCombatInfo battle
 * setup window.
 */
using UnityEngine;
using Logic;
using static Logic.Operation;

public class GDCombat:MonoBehaviour
{
	private float windowW;
	private float windowH; 
	private void OnGUI()
	{
		windowW = Screen.width - 60;
		windowH = Screen.height - 60; 
		GUI.Window(3,new Rect((Screen.width - windowW)/2,(Screen.height - windowH)/2,windowW,windowH), DrawWindow,"战斗设置");
	}
	
	private void DrawWindow(int id)
	{
		if(GUI.Button(new Rect(windowW-80,10,60,40),"关闭"))
		{
			Destroy(this);
			return ;
		} 
		Rect btnRect = new Rect(10, 20, 80, 40);
 	 
		// The player's current status 72 decides which of the two buttons shows, so each click
		// flips that state through DebugExecuteScript.
		if(!ME.user.status.CheckStatus(72))
		{
			if (GUI.Button(btnRect, "设置无敌"))
			{
				DebugExecuteScript.Go(string.Format("RID(\"{0}\")->apply_status(72)",ME.GetRid()));
			}
		}
		else
		{
			if (GUI.Button(btnRect, "取消无敌"))
			{
				DebugExecuteScript.Go(string.Format("RID(\"{0}\")->clear_status(72)",ME.GetRid()));
			}
		}
		
		btnRect.y += 50;
		if (GUI.Button(btnRect, "测试战斗"))
		{
			// GDCombatInfo is added at most once, and then this panel removes itself so only the
			// setup window remains.
			if(GetComponent<GDCombatInfo>() == null)
			{
				gameObject.AddComponent<GDCombatInfo>();
			}
			Destroy(this);
			return;
		}
		btnRect.y += 50;
		if (GUI.Button(btnRect, "战斗胜利"))
		{
			Communicate.Send2GS("CMD_DEBUG_SET_COMBAT_RESULT", Operation.PackArgs("result", 28));
		}
		btnRect.y += 50;
		if (GUI.Button(btnRect, "战斗失败"))
		{
			Communicate.Send2GS("CMD_DEBUG_SET_COMBAT_RESULT", Operation.PackArgs("result", 19));
		}
		btnRect.y += 50;
		if (GUI.Button(btnRect, "战斗平局"))
		{
			Communicate.Send2GS("CMD_DEBUG_SET_COMBAT_RESULT", Operation.PackArgs("result", 37));
		}
		btnRect.y += 50;
		if (GUI.Button(btnRect, "战斗血量"))
		{
			
		}
		btnRect.y += 50;

		 
	}
	 
	 
}
