/*
 * Shows a GM panel only to logged-in users whose privilege is at least 100. It starts as a small
 * draggable button and opens to a window for muting a player by name for a typed duration, with a
 * grid of recent chat senders to pick from. On each GUI pass the BoxCollider is moved and resized
 * to cover whichever of the two is shown.
 */
using UnityEngine;
using System.Collections.Generic;
using Logic;
using Logic.LPC;

public class GM : MonoBehaviour {
	public bool enableGM = false;

	bool showGMWindow = false;

	/// <summary>
	/// Both rects take their new position from GUI.Window's return value, which keeps a drag
	/// between frames.
	/// </summary>
	Rect windowRect = new Rect();
	Rect btnRect = new Rect();

	float windowW = 400;
	float windowH = 300;

	int selGridInt = -1;//此变量用来记录GUI系统中被选中的选项的从0开始的遍历排序值。当你点击SelectionGrid时，你点击的项目即被呼叫，例如你点击了第一项selGridInt就等于0，如果是第三项selGridInt就等于2。显示结果就代表你选中的项目。
	/// <summary>
	/// Set by the refresh button; the grid list is rebuilt from chat history only when this is
	/// true.
	/// </summary>
	bool refreshGrid = true;
	string[] selStrings = {} ;

	string userName = string.Empty;
	string forbitTime = "10000";

	//初始化
	void Awake () {

		windowRect = new Rect( (Screen.width - windowW)/2, (Screen.height - windowH)/2, windowW, windowH);

		btnRect = new Rect(Screen.width/2 - 50, Screen.height - 50, 100, 50);

		// Enabling also switches on the Collider; GetComponent must find one or this throws.
		ME.eventLoginOK += ()=>{
			if (ME.privilege >= 100){
				enableGM = true;
			}else{
				enableGM = false;
			}
			this.gameObject.GetComponent<Collider>().enabled = enableGM;
		};

		// Disconnect hides the panel but leaves the collider as it is.
		MsgM.eventDisconnect += ()=>{
			enableGM = false;
		};
	}
	
	void OnGUI(){
		if(!enableGM) return;

		GUI.backgroundColor = Color.black;

		if(!showGMWindow)
		{
			btnRect = GUI.Window(0, btnRect, DrawButton, string.Empty); //新窗口开启
			
			// Keeps the collider over the visible button, or over the window in the else branch.
			SetColliderRect(btnRect);
		}
		else
		{
			windowRect = GUI.Window(1, windowRect, DrawWindow, "GM");//新窗口开启

			SetColliderRect(windowRect);
		}	
	}

	void DrawButton(int id)
	{
		if(GUI.Button(new Rect(10, 18, 80, 30),"GM功能")){
			showGMWindow = true;
		}
		GUI.DragWindow ();
	}

	void DrawWindow(int id)
	{
		if(GUI.Button(new Rect(windowW - 70, 20, 60, 30),"关闭")){
			showGMWindow = false;
		}

		if (GUI.Button(new Rect(windowW - 70, 60, 60, 30), "禁言"))
		{	
			int result = 0;
			// Non-numeric text leaves result at 0, so the mute is not sent unless the name is
			// non-empty and the time is positive.
			int.TryParse(forbitTime, out result);
			if (!string.IsNullOrEmpty(userName) && result > 0)
			{
                Operation.CmdAdminForbidSay.Go(userName, result);
            }
		}
		
		//禁言
		GUI.Label(new Rect(10, 20, 100, 20), "请输入玩家名字:");
		GUI.Label(new Rect(10, 85, 100, 20), "最近发言的玩家:");
		if (GUI.Button(new Rect(120, 80, 60, 30), "刷新"))
			refreshGrid = true;

		if(refreshGrid){
			List<string> list = GetChatUser(10);
			selStrings = list.ToArray();
			refreshGrid = false;
		}
	
		selGridInt = GUI.SelectionGrid(new Rect(10,120,300,160), selGridInt, selStrings, 2); 
		// A picked name is copied into userName and the selection is reset to -1, so the grid
		// shows no highlight and each pick acts once.
		if(selGridInt >= 0){
			userName = selStrings[selGridInt];
			selGridInt = -1;
		}

		// Drawn after the grid so a name picked this frame already shows in the field.
		userName = GUI.TextField(new Rect(10, 50, 150, 20), userName);
		GUI.Label(new Rect(170, 50, 80, 20), "禁言时间:");
		forbitTime = GUI.TextField(new Rect(250, 50, 60, 20), forbitTime);

		GUI.DragWindow ();
	}

	/// <summary>
	/// Walks history from the newest message back, keeps only type 3 messages with a non-empty
	/// sender name, skips duplicates and stops after max names, e.g. 10.
	/// </summary>
	List<string> GetChatUser(int max){
		List<string> list = new List<string>();
		List<LPCValue> sysInfo = ChatRoomM.History; // 所有的聊天记录
		
		//取出消息
		for(int i = sysInfo.Count-1; i >= 0; i--){//for begin			
			LPCValue info = sysInfo[i];
			if(info.AsMapping["type"].AsInt != 3)
				continue;
			
			//只处理玩家发生聊天
			string name = info.AsMapping["sender_name"].AsString;
			if(string.IsNullOrEmpty(name)) continue;
			if(list.Contains(name)) continue;
			list.Add(name);
			if(list.Count >= max) break;
		}// for end

		return list;
	}

	/// <summary>
	/// Converts a GUI rect, top-left origin with y down, to coordinates centred on the screen with
	/// y up; on an 800x600 screen the button rect (350,550,100,50) has centre (400,575), giving
	/// (0,-275).
	/// </summary>
	void SetColliderRect(Rect rect){
		BoxCollider collider = this.gameObject.GetComponent<BoxCollider>();
		if(collider == null) return;
		collider.center = new Vector3(rect.center.x-Screen.width/2, -rect.center.y + Screen.height/2, 0); 
		collider.size = new Vector3(rect.width, rect.height, 1); 
	}

}
