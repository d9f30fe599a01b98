/*
 * Debug window that asks the game server to copy equipment, items or pets for the player. OnGUI
 * redraws a centred window on every GUI event, and DrawWindow lays out three sections in which
 * each button sends one command through Communicate.Send2GS with arguments packed by
 * Operation.PackArgs. Each pet copy resolves the typed class id, row id or name against the
 * GameConfig_ios_pet table and sends the matched row's class_id. The typed text lives in fields,
 * so it persists between frames.
 */
using UnityEngine;
using System;
using Logic;
using static Logic.Operation;

public class GDClone:MonoBehaviour
{
	private float windowW;
	private float windowH; 
	private string ClassId = string.Empty;
	private string EquipColor = string.Empty;
	private string ItemNum = "1";
	private string PetClassId = string.Empty;
	private string PetId = string.Empty;
	private string PetName = string.Empty;
	private void OnGUI()
	{
		// The window keeps a 30-pixel margin on each side: on a 1280-wide screen windowW is 1220
		// and its x is (1280 - 1220) / 2 = 30.
		windowW = Screen.width - 60;
		windowH = Screen.height - 60; 
		GUI.Window(4,new Rect((Screen.width - windowW)/2,(Screen.height - windowH)/2,windowW,windowH), DrawWindow,"快速复制");
	}
	
	private void DrawWindow(int id)
	{
		if(GUI.Button(new Rect(windowW-80,10,60,20),"关闭"))
		{
			// Destroy is deferred, so the return is what stops the rest of the window from being
			// drawn in this call.
			Destroy(this);
			return ;
		} 
		GUI.Label(new Rect(10,30,200,20),"根据装备ClassId和颜色复制装备：");
		GUI.Label(new Rect(10,80,200,20),"请输入装备的ClassId：");
		ClassId = GUI.TextField(new Rect(220,80,120,20),ClassId);
		GUI.Label(new Rect(10,120,200,20),"请输入装备的颜色：");
		EquipColor = GUI.TextField(new Rect(220,120,120,20),EquipColor);
		 
		if (GUI.Button(new Rect(270, 160, 80, 20), "复制"))
		{
			// Convert.ToInt32 throws FormatException on empty or non-numeric text, so nothing is
			// sent until both fields hold integers.
			Communicate.Send2GS("CMD_CLONE_IOS_EQUIP", Operation.PackArgs("class_id",Convert.ToInt32(ClassId), "equip_color" ,Convert.ToInt32(EquipColor)));
		}
		GUI.Label(new Rect(10,200,200,20),"根据道具的ClassId复制物品：");
		GUI.Label(new Rect(10,230,200,20),"请输入道具的ClassId：");
		// This field is bound to the same ClassId as the equipment field above, so typing in
		// either one changes both; here the value is sent as text, not converted.
		ClassId = GUI.TextField(new Rect(220,230,120,20),ClassId);
		GUI.Label(new Rect(10,260,200,20),"请输入要复制的数量：");
		ItemNum = GUI.TextField(new Rect(220,260,120,20),ItemNum);
		if (GUI.Button(new Rect(270, 290, 80, 20), "复制"))
		{
			Communicate.Send2GS("CMD_ADMIN_CLONE", Operation.PackArgs("class_id_name", ClassId,"amount" ,Convert.ToInt32(ItemNum)));
		}
		GUI.Label(new Rect(10,350,200,20),"复制ios_pet.csv表中的使魔：");
		GUI.Label(new Rect(10,380,200,20),"根据ClassId：");
		PetClassId = GUI.TextField(new Rect(220,380,120,20),PetClassId);
		if (GUI.Button(new Rect(270, 410, 80, 20), "复制"))
		{
			foreach(IRow row in GameConfig_ios_pet.instance.Values)
			{
				// The first matching row sends and returns, so the not-found alert below runs only
				// when no row matched.
				if(row.Query<int>("class_id") == Convert.ToInt32(PetClassId))
				{
					Communicate.Send2GS("CMD_DEBUG_COPY_PET", Operation.PackArgs("class_id",row.Query<int>("class_id")));
					return;
				}
			}
			App.alart.Show(string.Format("class_id为{0}的使魔配置不存在。",PetClassId));
			Debug.Log(string.Format("class_id为{0}的使魔配置不存在。",PetClassId));
		}
		GUI.Label(new Rect(10,440,200,20),"根据Id：");
		PetId = GUI.TextField(new Rect(220,440,120,20),PetId);
		if (GUI.Button(new Rect(270, 470, 80, 20), "复制"))
		{
			IRow petRow = GameConfig_ios_pet.instance.FindByKey("id",Convert.ToInt32(PetId));
			if (petRow != null)
			{
				Communicate.Send2GS("CMD_DEBUG_COPY_PET", Operation.PackArgs("class_id",petRow.Query<int>("class_id")));
			}
			else
			{
				Debug.Log(string.Format("id为{0}的使魔配置不存在。",PetId));
				App.alart.Show(string.Format("id为{0}的使魔配置不存在。",PetId));
			}
		} 
		GUI.Label(new Rect(10,490,200,20),"根据名称：");
		PetName = GUI.TextField(new Rect(220,490,120,20),PetName);
		if (GUI.Button(new Rect(270, 520, 80, 20), "复制"))
		{
			foreach(IRow row in GameConfig_ios_pet.instance.Values)
			{
				// Names must match exactly, including case.
				if(row.Query<string>("name") == PetName)
				{
					Communicate.Send2GS("CMD_DEBUG_COPY_PET", Operation.PackArgs("class_id",row.Query<int>("class_id")));
					return;
				}
			}
			Debug.Log(string.Format("名称为{0}的使魔配置不存在。",PetName));
			App.alart.Show(string.Format("名称为{0}的使魔配置不存在。",PetName));
		}	
	}
}
