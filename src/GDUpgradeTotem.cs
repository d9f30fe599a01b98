/*
 * Draws a debug window with one row per totem slot, each holding a label, a level text field and a
 * button that sends that level to the game server. Each row sends its own fixed "pos" string, from
 * "0-0-0" to "0-0-8", in the order the rows are drawn. The nine level strings are kept in fields
 * between GUI passes.
 */
using System;
using Logic;
using UnityEngine;

public class GDUpgradeTotem : MonoBehaviour
{
	private float windowW;

	private float windowH;

	/// <summary>
	/// Each slot's level is held as text so the text field can edit it, and is converted to an int
	/// only when its button is clicked.
	/// </summary>
	private string MainHand = "0";

	private string Head = "0";

	private string Body = "0";

	private string Charm = "0";

	private string Wrist = "0";

	private string Belt = "0";

	private string Foot = "0";

	private string Ring = "0";

	private string Treasure = "0";

	private void OnGUI()
	{
		windowW = Screen.width - 60;
		windowH = Screen.height - 60;
		GUI.Window(3, new Rect((Screen.width - windowW) / 2, (Screen.height - windowH) / 2, windowW, windowH), DrawWindow, "强化图腾功能");
	}

	private void DrawWindow(int id)
	{
		if (GUI.Button(new Rect(windowW - 80, 10, 60, 40), "关闭"))
		{
			Destroy(this);
      return;
    }

    GUI.Label(new Rect(10, 20, 100, 20), "设置各图腾强化等级");
		// The label, field and button rects share one y and are moved together, so each row sits
		// 30 pixels below the one above, starting at y 50.
		Rect rect = new Rect(10, 50, 60, 20);
		Rect rectTf = new Rect(80, 50, 60, 20);
		Rect rectBut = new Rect(150, 50, 60, 20);
		GUI.Label(rect, "武器");
		MainHand = GUI.TextField(rectTf, MainHand);
		if (GUI.Button(rectBut, "设置"))
		{
			// Text that is not a valid integer makes Convert.ToInt32 throw here.
			Communicate.Send2GS("CMD_DEBUG_SET_TOTEM_LEVEL", Logic.Operation.PackArgs("pos", "0-0-0", "level", Convert.ToInt32(MainHand)));
		}
		// Row step: adding 30 to all three rects places the next slot's controls on a new line.
		rect.y = rect.y + 30;
		rectTf.y = rectTf.y + 30;
		rectBut.y = rectBut.y + 30;
		GUI.Label(rect, "头盔");
		Head = GUI.TextField(rectTf, Head);
		if (GUI.Button(rectBut, "设置"))
		{
			Communicate.Send2GS("CMD_DEBUG_SET_TOTEM_LEVEL", Logic.Operation.PackArgs("pos", "0-0-1", "level", Convert.ToInt32(Head)));
		}
		rect.y = rect.y + 30;
		rectTf.y = rectTf.y + 30;
		rectBut.y = rectBut.y + 30;
		GUI.Label(rect, "铠甲");
		Body = GUI.TextField(rectTf, Body);
		if (GUI.Button(rectBut, "设置"))
		{
			Communicate.Send2GS("CMD_DEBUG_SET_TOTEM_LEVEL", Logic.Operation.PackArgs("pos", "0-0-2", "level", Convert.ToInt32(Body)));
		}
		rect.y = rect.y + 30;
		rectTf.y = rectTf.y + 30;
		rectBut.y = rectBut.y + 30;
		GUI.Label(rect, "护符");
		Charm = GUI.TextField(rectTf, Charm);
		if (GUI.Button(rectBut, "设置"))
		{
			Communicate.Send2GS("CMD_DEBUG_SET_TOTEM_LEVEL", Logic.Operation.PackArgs("pos", "0-0-3", "level", Convert.ToInt32(Charm)));
		}
		rect.y = rect.y + 30;
		rectTf.y = rectTf.y + 30;
		rectBut.y = rectBut.y + 30;
		GUI.Label(rect, "手套");
		Wrist = GUI.TextField(rectTf, Wrist);
		if (GUI.Button(rectBut, "设置"))
		{
			Communicate.Send2GS("CMD_DEBUG_SET_TOTEM_LEVEL", Logic.Operation.PackArgs("pos", "0-0-4", "level", Convert.ToInt32(Wrist)));
		}
		rect.y = rect.y + 30;
		rectTf.y = rectTf.y + 30;
		rectBut.y = rectBut.y + 30;
		GUI.Label(rect, "腰带");
		Belt = GUI.TextField(rectTf, Belt);
		if (GUI.Button(rectBut, "设置"))
		{
			Communicate.Send2GS("CMD_DEBUG_SET_TOTEM_LEVEL", Logic.Operation.PackArgs("pos", "0-0-5", "level", Convert.ToInt32(Belt)));
		}
		rect.y = rect.y + 30;
		rectTf.y = rectTf.y + 30;
		rectBut.y = rectBut.y + 30;
		GUI.Label(rect, "鞋子");
		Foot = GUI.TextField(rectTf, Foot);
		if (GUI.Button(rectBut, "设置"))
		{
			Communicate.Send2GS("CMD_DEBUG_SET_TOTEM_LEVEL", Logic.Operation.PackArgs("pos", "0-0-6", "level", Convert.ToInt32(Foot)));
		}
		rect.y = rect.y + 30;
		rectTf.y = rectTf.y + 30;
		rectBut.y = rectBut.y + 30;
		GUI.Label(rect, "戒指");
		Ring = GUI.TextField(rectTf, Ring);
		if (GUI.Button(rectBut, "设置"))
		{
			Communicate.Send2GS("CMD_DEBUG_SET_TOTEM_LEVEL", Logic.Operation.PackArgs("pos", "0-0-7", "level", Convert.ToInt32(Ring)));
		}
		rect.y = rect.y + 30;
		rectTf.y = rectTf.y + 30;
		rectBut.y = rectBut.y + 30;
		GUI.Label(rect, "宝物");
		Treasure = GUI.TextField(rectTf, Treasure);
		if (GUI.Button(rectBut, "设置"))
		{
			// Last row; its "pos" string differs from the first row's only in the final number.
			Communicate.Send2GS("CMD_DEBUG_SET_TOTEM_LEVEL", Logic.Operation.PackArgs("pos", "0-0-8", "level", Convert.ToInt32(Treasure)));
		}
		rect.y = rect.y + 30;
		rectTf.y = rectTf.y + 30;
		rectBut.y = rectBut.y + 30;
	}
}
