/*
 * Draws a debug window for setting daily task status on the game server. The top section sends one
 * task id with one status. The lower button reads the user's "daily_task/ac" array and sends the
 * command once per index counted from 0, all with the same status.
 */
using System;
using Logic;
using UnityEngine;
using Logic.LPC;

public class GDTask : MonoBehaviour
{
	private float windowW;

	private float windowH;

	private string TaskId = "1";

	private string TaskStatus = "1";

	private void OnGUI()
	{
		windowW = Screen.width - 60;
		windowH = Screen.height - 60;
		GUI.Window(3, new Rect((Screen.width - windowW) / 2, (Screen.height - windowH) / 2, windowW, windowH), DrawWindow, "任务设置");
	}

	private void DrawWindow(int id)
	{
		if (GUI.Button(new Rect(windowW - 80, 10, 60, 40), "关闭"))
		{
			Destroy(this);
      return;
    }

    // Shared button rect, moved down 80 pixels for the second button.
    Rect rect = new Rect(10, 90, 100, 40);
    GUI.Label(new Rect(10, 20, 70, 20), "设置日常任务：");
		GUI.Label(new Rect(10, 40, 70, 20), "任务id：");
		TaskId = GUI.TextField(new Rect(80, 40, 30, 20), TaskId);
		GUI.Label(new Rect(10, 60, 70, 20), "任务状态：");
		TaskStatus = GUI.TextField(new Rect(80, 60, 30, 20), TaskStatus);
		if (GUI.Button(rect, "设置日常任务"))
		{
			// Both fields are converted with Convert.ToInt32 when clicked.
			Communicate.Send2GS("CMD_DEBUG_SET_DAILY_TASK", Logic.Operation.PackArgs("task_id", Convert.ToInt32(TaskId), "task_status", Convert.ToInt32(TaskStatus)));
		}
		rect.y = rect.y + 80;
		// This field edits the same TaskStatus as the field above, so both sections use one status
		// value.
		GUI.Label(new Rect(10, 140, 70, 20), "任务状态：");
		TaskStatus = GUI.TextField(new Rect(80, 140, 30, 20), TaskStatus);
		if (GUI.Button(rect, "全部设置"))
		{
			int num = 0;
			// The array length read here sets how many indices are sent.
			LPCValue mInfo = ME.user.Query("daily_task/ac");
			for (num = 0; num <= mInfo.AsArray.Count; num++)
			{
				Communicate.Send2GS("CMD_DEBUG_SET_DAILY_TASK", Logic.Operation.PackArgs("task_id", num, "task_status", Convert.ToInt32(TaskStatus)));
			}
		}
	}
}
