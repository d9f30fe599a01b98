/*
 * Turns the chat history in ChatRoomM.History into color-tagged display strings and sends chat
 * text. Each history entry is read as a mapping with "type", "sender_name" and "message".
 * bigMessage and smallMessage filter by the toggleable chatTypes list, chatMsg by the fixed
 * uiForChatTypes list, and GetChatMsgByType by the caller's list; every match goes through
 * ConvertMessage. Send stamps a cooldown time that canSay checks for a 10-second gap.
 */
using System;
using System.Collections.Generic;
using System.Text;
using Logic;
using Logic.LPC;

public partial class ChatUIM
{
	public static bool isBig = false;
	/// <summary>
	/// Channel types shown by bigMessage and smallMessage; ChannelOnOff adds a type only when it is
	/// absent, so that path never duplicates one.
	/// </summary>
	public static List<int> chatTypes = new List<int> {
		3, 
		2, 
		6, 
		9,
		7
	};

	public static int sendType = 3;
	public static bool isWorld = true;
	/// <summary>
	/// Game time of the last counted send; because it starts at 0, canSay stays non-null until
	/// Time.time reaches 10.
	/// </summary>
	private static float coolDown = 0f;

	/*
	 * 说话冷却时间
	 */ 
	public static string canSay {
		// Null means speaking is allowed, otherwise a red warning. Type 2 skips the wait; a send
		// at 100 s blocks until 110 s. Only the static sendType is checked, not a type passed to
		// Send(text, type).
		get {
			if (ChatUIM.sendType == 2 || UnityEngine.Time.time - coolDown >= 10f)
				return null;
			
			return NGUIColor.RED + L.ChatUIM_1;
		}
	}

	public static bool active {
		get { return NewBie.Step >= 390; }
	}

	/*
	 * Enter the offical Web BBS.
	 */
	public static void EnterForum() {
		string url = LocalConfigM.GetConfigValue("OfficialBBS");

		// The URL goes inside a single-quoted JavaScript literal, so backslashes are doubled
		// before quotes are escaped; the reverse order would double the backslash added before
		// each quote. A null URL formats as window.open('').
		if (UnityEngine.Application.isWebPlayer) {
			string safeUrl = url == null ? null : url.Replace("\\", "\\\\").Replace("'", "\\'");
			UnityEngine.Application.ExternalEval(String.Format("window.open('{0}')", safeUrl));
		} else
			UnityEngine.Application.OpenURL(url);
	}

	public static bool activeForum {
		get { return true; }
	}

	/*
	 * Switch the status of channel.
	 */
	public static void ChannelOnOff(int type) {
		if (chatTypes.Contains(type))
			chatTypes.Remove(type);
		else
			chatTypes.Add(type);
	}

	public static List<string> bigMessage {
		// Walks history from newest to oldest and inserts each match at the front, so the result
		// reads oldest first; it stops at 50 matches, so 80 matching messages give the latest 50.
		// An empty type-9 message yields an empty string that still counts.
		get {
			List<string> r = new List<string>();
			List<LPCValue> source = ChatRoomM.History;
			for (int i = source.Count - 1; i >= 0; --i) {
				LPCValue message = source[i];
				if (chatTypes.Contains(message.AsMapping["type"].AsInt))
					r.Insert(0, ConvertMessage(message));

				if (r.Count >= 50)
					break;
			}

			return r;
		}
	}

	public static string smallMessage {
		get {
			for (int i = ChatRoomM.History.Count - 1; i >= 0; --i) {
				LPCValue message = ChatRoomM.History[i];
				
				if (!chatTypes.Contains(message.AsMapping["type"].AsInt))
					continue;

				return ConvertMessage(message);
			}

			return null;
		}
	}

	public static List<string> chatMsg {
		// Same 50-message walk as bigMessage, filtered by uiForChatTypes.
		get {
			List<string> lst = new List<string>();
			List<LPCValue> source = ChatRoomM.History;
			for (int i = source.Count - 1; i >= 0; --i) {
				LPCValue message = source[i];
				if (uiForChatTypes.Contains(message.AsMapping["type"].AsInt))
					lst.Insert(0, ConvertMessage(message));

				if (lst.Count >= 50)
					break;
			}
			
			return lst;
		}
	}

	public static List<string> GetChatMsgByType(List<int> types) {
		List<string> lst = new List<string>();
		List<LPCValue> source = ChatRoomM.History;
		for (int i = source.Count - 1; i >= 0; --i) {
			LPCValue message = source[i];
			if (types.Contains(message.AsMapping["type"].AsInt))
				lst.Insert(0, ConvertMessage(message));

			if (lst.Count >= 50)
				break;
		}
		
		return lst;
	}
	
	public static void Send(string text) {
		Send (text, sendType);
	}

	/// <summary>
	/// The parameter hides the static sendType. Privileged users reset coolDown to 0, and type 2
	/// leaves it untouched; any other send stamps the time before the command goes out.
	/// </summary>
	public static void Send(string text, int sendType) {
		if (ME.user.GetPrivilege() > 0)
			coolDown = 0f;
		else if (sendType != 2)
			coolDown = UnityEngine.Time.time;

		Operation.CmdSay.Go(sendType, text);
	}

	public static bool IsChannelActive(int type) {
		return chatTypes.Contains(type);
	}
	

	/// <summary>
	/// Builds the line as a localized channel label, then for most types the sender, ChatUIM_9 and
	/// the text. Only types 3 and 8 pass the text through BanWordM.GenHarmoniousWord; unknown types
	/// return an empty string.
	/// </summary>
	public static string ConvertMessage(LPCValue message) {
		StringBuilder sb = new StringBuilder();

		switch (message.AsMapping["type"].AsInt) {
		case 3:
			sb.Append(NGUIColor.BLUE);
			sb.Append(L.ChatUIM_2);
			sb.Append(NGUIColor.GREEN);
			sb.Append(message.AsMapping["sender_name"].AsString);
			sb.Append(L.ChatUIM_9);
			sb.Append(NGUIColor.WHITE);
			sb.Append(BanWordM.GenHarmoniousWord(message.AsMapping["message"].AsString));
			return sb.ToString();
		case 2:
			sb.Append(NGUIColor.VIOLET);
			sb.Append(L.ChatUIM_3);
			// Without a sender name, the color is closed and only the raw text follows.
			if (message.AsMapping["sender_name"] != null && !String.IsNullOrEmpty(message.AsMapping["sender_name"].AsString)) {
				sb.Append (NGUIColor.GREEN);
				sb.Append(message.AsMapping["sender_name"].AsString);
				sb.Append(L.ChatUIM_9);
				sb.Append (NGUIColor.WHITE);
			} else {
				sb.Append (NGUIColor.END);
				sb.Append (message.AsMapping["message"].AsString);
				return sb.ToString ();
			}
			sb.Append(message.AsMapping["message"].AsString);
			return sb.ToString();
		case 6:
		case 10:
			string msg = message.AsMapping["message"].AsString;
			// The marker prefix hides the system label: the prefix is stripped and the yellow tag
			// is opened and closed with nothing between.
			if (msg.StartsWith("$HIDE_SYS_LABLE"))
			{
				sb.Append(NGUIColor.YELLOW);
				sb.Append(NGUIColor.END);
				sb.Append(NGUIColor.WHITE);
				sb.Append(msg.Substring("$HIDE_SYS_LABLE".Length));
				sb.Append(NGUIColor.END);
			}
			else
			{
				sb.Append(NGUIColor.YELLOW);
				sb.Append(L.ChatUIM_4);
				sb.Append(NGUIColor.END);
				sb.Append(NGUIColor.WHITE);
				sb.Append(message.AsMapping["message"].AsString);
				sb.Append(NGUIColor.END);
			}
			
			return sb.ToString();
		case 9:
			string message_ = message.AsMapping["message"].AsString;
			if (!string.IsNullOrEmpty(message_))
			{
				sb.Append(NGUIColor.RED);
				sb.Append(L.ChatUIM_5);
				sb.Append(NGUIColor.END);
				sb.Append(NGUIColor.RED);
				sb.Append(message.AsMapping["message"].AsString);
				sb.Append(NGUIColor.END);
			}
			return sb.ToString();
		case 1:
			sb.Append(NGUIColor.GREEN);
			sb.Append(L.ChatUIM_6);
			sb.Append(NGUIColor.GREEN);
			sb.Append(message.AsMapping["sender_name"].AsString);
			sb.Append(L.ChatUIM_9);
			sb.Append(NGUIColor.WHITE);
			sb.Append(message.AsMapping["message"].AsString);
			return sb.ToString();
		case 8:
			sb.Append(NGUIColor.DARKGOLDEN);
			sb.Append(L.ChatUIM_7);
			sb.Append(NGUIColor.GREEN);
			sb.Append(message.AsMapping["sender_name"].AsString);
			sb.Append(L.ChatUIM_9);
			sb.Append(NGUIColor.WHITE);
			sb.Append(BanWordM.GenHarmoniousWord(message.AsMapping["message"].AsString));
			return sb.ToString();
		case 7:
			sb.Append(NGUIColor.DARKGOLDEN);
			sb.Append(L.ChatUIM_8);
			sb.Append(NGUIColor.DARKGOLDEN);
			sb.Append(message.AsMapping["sender_name"].AsString);
			sb.Append(L.ChatUIM_9);
			sb.Append(NGUIColor.BLUE);
			sb.Append(message.AsMapping["message"].AsString);
			return sb.ToString();

		default:
			return String.Empty;
		}
	}

	public static int typeChatIndex = -1;
	public static int uiForSendType = 3;
	/// <summary>
	/// Channel filter for chatMsg, kept apart from the toggleable chatTypes.
	/// </summary>
	private static List<int> uiForChatTypes = new List<int> {
		7,
		3,
		1,
		8
	};
}
