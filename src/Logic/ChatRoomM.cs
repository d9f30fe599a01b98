/*
 * Keeps up to the 500 most recent chat messages, clears them when a game starts once Init has run,
 * and raises eventNewChat for each message stored.
 */
using System.Collections.Generic;
using Logic.LPC;

namespace Logic {
public class ChatRoomM
{
    private static List<LPCValue> history = new List<LPCValue>();

    public static void Init()
    {
        ME.eventStartGame += delegate() {
            history.Clear();
        };
    }

    public delegate void NewChatHook(LPCValue msg);

    public static event NewChatHook eventNewChat;

    public static void AddMessage(LPCValue data)
    {
        // Messages whose message text is null or empty are dropped and not announced.
        if (string.IsNullOrEmpty(data.AsMapping["message"].AsString))
            return;
        
        history.Add(data);
        
        if (history.Count > 500)
            history.RemoveAt(0);
        
        if (eventNewChat != null)
            eventNewChat(data);
    }

    public static List<LPCValue> History
    {
        get {
            return history;
        }
    }
}
}
