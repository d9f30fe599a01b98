/*
 * Draws an admin window for starting and ending a server-wide bonus multiplier. Its text fields
 * are kept in fields across frames, and the start button packs them into named arguments for the
 * game server. The end button sends only the type.
 */
using System;
using Logic;
using UnityEngine;

public class GDMultiBonus : MonoBehaviour
{
	private float windowW;
	private float windowH;

	/// <summary>
	/// Default start and end values are pre-filled strings sent as typed.
	/// </summary>
	private string StartTime = "20131201000000";

	private string EndTime = "20131201120000";

	private string Rate = "100";

	private string Reason = string.Empty;

	private string Type = string.Empty;

	private void OnGUI()
	{
		windowW = Screen.width - 60;
		windowH = Screen.height - 60;
		GUI.Window(3, new Rect((Screen.width - windowW) / 2, (Screen.height - windowH) / 2, windowW, windowH), DrawWindow, "全服多倍功能");
	}

	private void DrawWindow(int id)
	{
		if (GUI.Button(new Rect(windowW - 80, 10, 60, 40), "关闭"))
		{
			Destroy(this);
      return;
    }

    GUI.Label(new Rect(10, 20, 60, 20), "开始时间：");
		StartTime = GUI.TextField(new Rect(90, 20, 120, 20), StartTime);
		GUI.Label(new Rect(10, 40, 60, 20), "结束时间：");
		EndTime = GUI.TextField(new Rect(90, 40, 120, 20), EndTime);
		GUI.Label(new Rect(10, 60, 60, 20), "倍数：");
		Rate = GUI.TextField(new Rect(90, 60, 120, 20), Rate);
		GUI.Label(new Rect(10, 80, 60, 20), "原因：");
		Reason = GUI.TextField(new Rect(90, 80, 120, 20), Reason);
		GUI.Label(new Rect(10, 100, 60, 20), "类型：");
		Type = GUI.TextField(new Rect(90, 100, 120, 20), Type);
		Rect rect = new Rect(10, 120, 100, 40);
		if (GUI.Button(rect, "开启全服多倍"))
		{
			// Rate is converted to an int at click time; the other values go to the server as
			// strings.
			Communicate.Send2GS("CMD_ADMIN_BEGIN_GLOBAL_MULTI_BONUS", Operation.PackArgs("begin_time", StartTime, "end_time", EndTime, "rate", Convert.ToInt32(Rate), "reason", Reason, "type", Type));
		}
		// This field edits the same Type value as the field above, so both show and send the same
		// text.
		GUI.Label(new Rect(10, 170, 60, 20), "类型：");
		Type = GUI.TextField(new Rect(90, 170, 120, 20), Type);
		// Moves the button from y 120 to y 200, below the second type field.
		rect.y = rect.y + 80;
		if (GUI.Button(rect, "关闭全服双倍"))
		{
			Communicate.Send2GS("CMD_ADMIN_END_GLOBAL_MULTI_BONUS", Operation.PackArgs("type", Type));
		}
	}
}
