using System;
using System.Linq;
using Logic;
using Logic.LPC;
using UnityEngine;
using Xunit;

// The main city's chat window (scenes/Pathing's ChatUI) of a logged-in user
public class ChatTests : IDisposable
{
    /// <summary>
    /// xUnit makes a new instance of this class for each test and calls Dispose after it, so every
    /// test gets its own bag and server.
    /// </summary>
    readonly BagTests bag = new BagTests();

    public void Dispose() { bag.Dispose(); }

    // the forum button opens the official forum's address (config.txt's OfficialBBS)
    [Fact]
    public void TheForumButtonOpensTheForum()
    {
        ChatUI chat = UnityEngine.Object.FindObjectOfType<ChatUI>();
        // The condition is never true, so this just runs the loop for its whole limit of 2,
        // letting the window finish starting before it is clicked.
        Program.RunUntil(() => false, 2);
        chat.forumBtn.SendMessage("OnClick");
        Assert.Equal("OpenURL " + LocalConfigM.GetConfigValue("OfficialBBS"), Application.calls.Last());
        Assert.StartsWith("http://127.0.0.1:", LocalConfigM.GetConfigValue("OfficialBBS"));
    }

    [Fact]
    public void WorldChatNeedsLevel19AndCoolsDownAndWhatTheServerSendsIsShownWithBannedWordsMasked()
    {
        ChatUI chat = UnityEngine.Object.FindObjectOfType<ChatUI>();
        Assert.NotNull(chat);
        Program.RunUntil(() => false, 2);

        // a fresh user (level 1) cannot speak in the world channel: its input tells why and takes no typing
        Assert.Equal(L.CHAT_UI_2, chat.input.text);
        chat.input.SendMessage("OnInput", "hello");
        Assert.Equal(L.CHAT_UI_2, chat.input.text);
        chat.sendBtn.SendMessage("OnClick");
        Program.RunUntil(() => false, 2);
        Assert.Null(bag.server.Last("CMD_SAY"));

        // Level 20 is the first level over 19. Reaching it clears the notice from the input.
        bag.SetUser("([\"level\":20,])");
        Assert.True(Program.RunUntil(() => ME.user.Query<int>("level") == 20, 100));
        Assert.Equal(string.Empty, chat.input.text);
        Engine.Frame(10f); // ten seconds since anyone spoke
        // only blanks: nothing is said
        chat.input.text = "  ";
        chat.sendBtn.SendMessage("OnClick");
        Program.RunUntil(() => false, 2);
        Assert.Null(bag.server.Last("CMD_SAY"));
        chat.input.text = "hello";
        chat.sendBtn.SendMessage("OnClick");
        Assert.True(Program.RunUntil(() => bag.server.Last("CMD_SAY") != null, 100));
        // 3 is the world channel's type, the same number the incoming world lines carry.
        Assert.Equal(3, bag.server.Last("CMD_SAY").AsMapping["send_type"].AsInt);
        Assert.Equal("hello", bag.server.Last("CMD_SAY").AsMapping["text"].AsString);

        // at once again: cooling down, nothing sent, the wait is shown
        chat.input.text = "again";
        chat.sendBtn.SendMessage("OnClick");
        Program.RunUntil(() => false, 2);
        Assert.Equal("hello", bag.server.Last("CMD_SAY").AsMapping["text"].AsString);
        Assert.Contains(L.ChatUIM_1, chat.smallText.GetComponentInChildren<UILabel>().text);
        // cooled down, typed and sent with Enter: the blanks round it and a typed "\n" (a label's line break) are dropped
        Engine.Frame(10f);
        // In C# "\\n" is a backslash followed by n, not a newline character.
        chat.input.SendMessage("OnInput", " see\\nyou ");
        chat.input.Submit();
        Assert.True(Program.RunUntil(() => bag.server.Last("CMD_SAY").AsMapping["text"].AsString != "hello", 100));
        Assert.Equal("seeyou", bag.server.Last("CMD_SAY").AsMapping["text"].AsString);

        bag.server.Push("msg_chat", LPCRestoreString.RestoreFromString("([\"type\":3,\"sender_name\":\"bob\",\"message\":\"法轮 hi\",])"));
        Assert.True(Program.RunUntil(() => chat.smallText.GetComponentInChildren<UILabel>().text.Contains("bob"), 200));
        // The banned word comes out as asterisks directly before "hi".
        Assert.Contains("**hi", chat.smallText.GetComponentInChildren<UILabel>().text);
        Assert.DoesNotContain("法轮", chat.smallText.GetComponentInChildren<UILabel>().text);
    }

    // the world, guild and system buttons turn their channel's lines off (the button greyed) and on again
    [Fact]
    public void TheChannelButtonsHideAndShowTheirChannelsLines()
    {
        ChatUI chat = UnityEngine.Object.FindObjectOfType<ChatUI>();
        Program.RunUntil(() => false, 2);
        UILabel shown = chat.smallText.GetComponentInChildren<UILabel>();
        try
        {
            bag.Push("msg_chat", "([\"type\":3,\"sender_name\":\"bob\",\"message\":\"world line\",])");
            bag.Push("msg_chat", "([\"type\":6,\"message\":\"system line\",])");
            Assert.True(Program.RunUntil(() => shown.text.Contains("system line"), 200));
            Assert.False(GrayCtr.IsGray(chat.sysChatBtn.gameObject));

            chat.sysChatBtn.SendMessage("OnClick");
            Assert.True(GrayCtr.IsGray(chat.sysChatBtn.gameObject));
            Assert.Contains("world line", shown.text);
            chat.worldChatBtn.SendMessage("OnClick");
            Assert.True(GrayCtr.IsGray(chat.worldChatBtn.gameObject));
            // Turning a channel off also removes its lines that are already shown.
            Assert.DoesNotContain("world line", shown.text);
            // a world line coming now is not shown either
            bag.Push("msg_chat", "([\"type\":3,\"sender_name\":\"bob\",\"message\":\"later line\",])");
            Program.RunUntil(() => false, 30);
            Assert.DoesNotContain("later line", shown.text);

            chat.worldChatBtn.SendMessage("OnClick");
            Assert.False(GrayCtr.IsGray(chat.worldChatBtn.gameObject));
            // A line that arrived while its channel was off is kept, and it appears once the
            // channel is turned on again.
            Assert.Contains("later line", shown.text);
            chat.sysChatBtn.SendMessage("OnClick");
            Assert.False(GrayCtr.IsGray(chat.sysChatBtn.gameObject));
        }
        finally
        {
            // chatTypes is static, and the button clicks above change it. Resetting it stops later
            // tests from starting with channels turned off.
            ChatUIM.chatTypes = new System.Collections.Generic.List<int> { 3, 2, 6, 9, 7 };
        }
    }
    // lines of others and of the server come while the player is in an instance (no chat window there): back in the
    // city the small chat shows the newest line of its channels; the expand button shows them all in order as ChatUIM
    // writes them (a guild notice without sender, a system line that hides its label), not the other screens' channels
    [Fact]
    public void LinesThatCameOutOfTheCityAreShownInTheSmallAndTheExpandedChatBackInTheCity()
    {
        bag.Enter(2001, "Instance");
        Assert.Null(UnityEngine.Object.FindObjectOfType<ChatUI>());
        bag.Push("msg_chat", "([\"type\":3,\"sender_name\":\"bob\",\"message\":\"hi all\",])");
        bag.Push("msg_chat", "([\"type\":2,\"sender_name\":\"ann\",\"message\":\"guild hi\",])");
        bag.Push("msg_chat", "([\"type\":2,\"message\":\"ann joined\",])");
        bag.Push("msg_chat", "([\"type\":6,\"message\":\"$HIDE_SYS_LABLEserver notice\",])");
        bag.Push("msg_chat", "([\"type\":7,\"sender_name\":\"carl\",\"message\":\"[ff0000]red[-] words\",])");
        bag.Push("msg_chat", "([\"type\":1,\"sender_name\":\"dan\",\"message\":\"fight screens only\",])");
        // All six lines are counted in History, including the type 1 line, even though no chat
        // window exists here.
        Assert.True(Program.RunUntil(() => ChatRoomM.History.Count == 6, 200));
        bag.Enter(1002, "Pathing");
        ChatUI chat = null;
        Assert.True(Program.RunUntil(() => (chat = UnityEngine.Object.FindObjectOfType<ChatUI>()) != null, 100));
        Program.RunUntil(() => false, 2);
        try
        {
            // The newest line, dan's type 1, is not among the channels 3, 2, 6, 9 and 7, so carl's
            // type 7 line is the newest one shown.
            Assert.Equal(NGUIColor.DARKGOLDEN + L.ChatUIM_8 + NGUIColor.DARKGOLDEN + "carl" + L.ChatUIM_9 + NGUIColor.BLUE + "[ff0000]red[-] words",
                chat.smallText.GetComponentInChildren<UILabel>().text);

            chat.switchBtn.SendMessage("OnClick");
            Assert.True(chat.big.activeSelf);
            Assert.False(chat.small.activeSelf);
            // Six lines were pushed and five are expected, because the type 1 line is left out.
            // The $HIDE_SYS_LABLE prefix leaves the system line with no label, only YELLOW
            // followed by END.
            Assert.Equal(new[] {
                NGUIColor.BLUE + L.ChatUIM_2 + NGUIColor.GREEN + "bob" + L.ChatUIM_9 + NGUIColor.WHITE + "hi all",
                NGUIColor.VIOLET + L.ChatUIM_3 + NGUIColor.GREEN + "ann" + L.ChatUIM_9 + NGUIColor.WHITE + "guild hi",
                NGUIColor.VIOLET + L.ChatUIM_3 + NGUIColor.END + "ann joined",
                NGUIColor.YELLOW + NGUIColor.END + NGUIColor.WHITE + "server notice" + NGUIColor.END,
                NGUIColor.DARKGOLDEN + L.ChatUIM_8 + NGUIColor.DARKGOLDEN + "carl" + L.ChatUIM_9 + NGUIColor.BLUE + "[ff0000]red[-] words",
            }, chat.scrollText.GetComponentInChildren<UILabel>().text.Split('\n'));
        }
        finally
        {
            // isBig is static, so it is reset here so that the next test starts with the chat
            // folded.
            ChatUIM.isBig = false;
        }
    }

    // with the chat expanded, many lines of others come: it shows the newest 50 (ChatUIM.bigMessage's count), the
    // newest last; folded again, the small chat shows the newest
    [Fact]
    public void TheExpandedChatFollowsManyLinesShowingTheNewestFifty()
    {
        ChatUI chat = UnityEngine.Object.FindObjectOfType<ChatUI>();
        Program.RunUntil(() => false, 2);
        try
        {
            chat.switchBtn.SendMessage("OnClick");
            Assert.True(chat.big.activeSelf);
            UILabel big = chat.scrollText.GetComponentInChildren<UILabel>();
            for (int i = 0; i < 60; i++)
                bag.Push("msg_chat", "([\"type\":3,\"sender_name\":\"bob\",\"message\":\"line " + i + "\",])");
            Assert.True(Program.RunUntil(() => big.text.EndsWith("line 59"), 300));
            string[] lines = big.text.Split('\n');
            Assert.Equal(50, lines.Length);
            Assert.EndsWith("line 10", lines[0]);
            Assert.EndsWith("line 58", lines[48]);

            chat.switchBtn.SendMessage("OnClick");
            Assert.True(chat.small.activeSelf);
            Assert.EndsWith("line 59", chat.smallText.GetComponentInChildren<UILabel>().text);
        }
        finally
        {
            ChatUIM.isBig = false;
        }
    }
}
