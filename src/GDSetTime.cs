/*
 * Draws a debug window that sends a typed target time to the game server, or asks it to reset its
 * time.
 */
using UnityEngine;

public class GDSetTime : MonoBehaviour
{
	private float windowW;

	private float windowH;

	private string SetTime = string.Empty;

	private void OnGUI()
	{
		windowW = Screen.width - 60;
		windowH = Screen.height - 60;
		GUI.Window(3, new Rect((Screen.width - windowW) / 2, (Screen.height - windowH) / 2, windowW, windowH), DrawWindow, "设置系统时间");
	}

	private void DrawWindow(int id)
	{
		if (GUI.Button(new Rect(windowW - 80, 10, 60, 40), "关闭"))
		{
			Destroy(this);
      return;
    }

    Rect rect = new Rect(10, 20, 100, 40);
		SetTime = GUI.TextField(new Rect(120, 30, 120, 20), SetTime);
		if (GUI.Button(rect, "设置系统时间"))
		{
			// The typed text is sent unparsed as "target_time".
			Logic.Communicate.Send2GS("CMD_DEBUG_SET_SERVER_TIME", Logic.Operation.PackArgs("target_time", SetTime));
		}
		rect.y = rect.y + 50;
		if (GUI.Button(rect, "重置系统时间"))
		{
			// Reset sends an empty argument set.
			Logic.Communicate.Send2GS("CMD_DEBUG_RESET_SERVER_TIME", Logic.Operation.PackArgs());
		}
	}
}
