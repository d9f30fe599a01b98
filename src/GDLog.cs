/*
 * Draws a near-fullscreen IMGUI window showing the debug log list from App.log, newest entry
 * first, with a close button that removes this component.
 */
using UnityEngine;
using System.Collections.Generic;
using Logic;

public class GDLog : MonoBehaviour {
	private float windowW;
	private float windowH;

	private void OnGUI()
	{
		windowW = Screen.width - 60;
		windowH = Screen.height - 60;
		GUI.Window(4, new Rect((Screen.width - windowW) / 2, (Screen.height - windowH) / 2, windowW, windowH), DrawWindow, "日志信息");
	}

	private void DrawWindow(int id)
	{
		if (GUI.Button(new Rect(windowW - 80, 10, 60, 20), "关闭")) {
			Destroy(this);
      return;
    }

    // Assumes App.log is a LogImpl; the text is rebuilt from the list on every GUI pass.
    List<string> list = (App.log as LogImpl).debugLogList;
		string count = string.Empty;
		// Walks backwards so the newest entry, the last one in the list, appears at the top.
		for (int i = list.Count-1; i >= 0; i--)
		{
			count = count + list[i] + "\n";
		}
		GUI.TextArea(new Rect(10, 20, windowW - 20, windowH - 30), count);
	}
}
