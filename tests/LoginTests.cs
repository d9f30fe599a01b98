using System.Linq;
using GameServerStandIn;
using Logic;
using UnityEngine;
using Xunit;

// The Login and CharCreate levels as the host puts them up, against the game server stand-in on the port of
// the server list.
public class LoginTests
{
    /// <summary>
    /// An empty account and a blank password are both refused on the client, before any command
    /// reaches the server; a new account then creates a character and enters the game.
    /// </summary>
    [Fact]
    public void EmptyAccountIsRefusedAndANewOneCreatesItsCharacterAndEntersTheGame()
    {
        Assert.True(StartTests.started);
        using (GameServer server = new GameServer(GameSetting.GetAAAPort()))
        {
            LoginUI ui = LoginScreensTests.LoginLevel().GetComponent<LoginUI>();
            ui.accountInput.text = string.Empty;
            ui.startBtn.SendMessage("OnClick");
            // One frame lets the click's handler put up the message dialog before its text is
            // read.
            Engine.Frame();
            Assert.Equal(L.LOGIN_INPUT_ACCOUNT_ERR, MessageM.dialog.GetComponent<MessageDialog>().contentOb.text);
            // Nothing received shows that the refusal happens on the client.
            Assert.Empty(server.Received);
            // nor is an empty password
            ui.accountInput.text = "newcomer";
            // A password of one space is refused like an empty one.
            ui.passwordInput.text = " ";
            ui.startBtn.SendMessage("OnClick");
            Engine.Frame();
            Assert.Equal(L.LOGIN_INPUT_PASSWORD_ERR, MessageM.dialog.GetComponent<MessageDialog>().contentOb.text);
            Assert.Empty(server.Received);

            // The account has no character, so login goes on to creation and then loads the
            // character it created.
            Assert.True(Program.Login("newcomer"));
            Assert.Equal("newcomer", server.Last("CMD_LOGIN_AAA").AsMapping["account"].AsString);
            Logic.LPC.LPCValue create = server.Last("CMD_CREATE_NEW_CHAR");
            Assert.Equal(4, create.AsMapping["new_channels"].AsMapping["style"].AsInt);
            Assert.False(string.IsNullOrEmpty(create.AsMapping["char_name"].AsString));
            Assert.Equal("newcomer-1", server.Last("CMD_LOAD_EXISTED_CHAR").AsMapping["rid"].AsString);
            Assert.Contains("Login newcomer@newcomer-1", DataEyeSupport.calls); // the analytics know the account logged in
            Assert.True(ME.isInGame);
            Assert.Equal(create.AsMapping["char_name"].AsString, ME.user.GetName());
            // Without FirstRoom set (see the instance test), the character starts in room 1002,
            // shown as the Pathing level.
            Assert.Equal(1002, AroundM.dbase.Query<int>("current_room/rno"));
            Assert.Equal("Pathing", SceneM.CurrScene);

            // the announcement after login shows the texts of StreamingAssets/Announcement.txt and closes
            Assert.True(Program.RunUntil(() => Object.FindObjectOfType<Announcement>() != null
                && Object.FindObjectOfType<Announcement>().labels.GetComponentsInChildren<UILabel>().Length >= 2, 100));
            // The wait above asked for two labels because they fill in after the announcement
            // appears.
            Announcement notice = Object.FindObjectOfType<Announcement>();
            Assert.Equal(new[] { "Announcement_1", "Announcement_2" }, notice.labels.GetComponentsInChildren<UILabel>().Select(l => l.text).ToArray());
            notice.button.GetComponentInChildren<CButton>().SendMessage("OnClick");
            Engine.Frame();
            // Unity's == reports a destroyed object as null, so this holds only if the click
            // destroyed the announcement, not if it hid it.
            Assert.True(notice == null);
            Communicate.Disconnect();
        }
    }

    // a character the server keeps in an instance room logs in there: the Instance level with the instance's map. The link
    // dropped, the map goes with the level (the login screen shows none); logged in again, the instance has one map
    [Fact]
    public void ACharacterInAnInstanceLogsInToItsMapWhichGoesWithTheLevelWhenTheLinkDrops()
    {
        Assert.True(StartTests.started);
        using (GameServer server = new GameServer(GameSetting.GetAAAPort()))
        {
            // The logged-in character is placed in room 2001, which the client loads as the
            // Instance level.
            server.FirstRoom = 2001;
            server.AddChar("wanderer", "wanderer", 1);
            LoginScreensTests.LoginLevel();
            // FindObjectsOfType only returns active objects.
            System.Func<int> maps = () => Object.FindObjectsOfType(typeof(InstanceStyle)).Length;
            // Counts are compared with this starting number, not with zero.
            int before = maps(); // (a map an earlier test left while its level still loaded)
            Assert.True(Program.Login("wanderer"));
            Assert.True(Program.RunUntil(() => SceneM.CurrScene == "Instance" && InstanceMap.bInit, 300));
            Assert.Equal(before + 1, maps());

            server.DropClients();
            Assert.True(Program.RunUntil(() => SceneM.CurrScene == "Login" && !SceneM.IsLoading, 200));
            // A condition that is never true just runs three frames, so that objects destroyed
            // with the old level are really gone before counting.
            Program.RunUntil(() => false, 3);
            Assert.Equal(before, maps());

            // A second login must not leave a second map next to a leftover one.
            Assert.True(Program.Login("wanderer"));
            Assert.True(Program.RunUntil(() => SceneM.CurrScene == "Instance" && InstanceMap.bInit, 300));
            Assert.Equal(before + 1, maps());
            Communicate.Disconnect();
        }
    }

    [Fact]
    public void AChosenProfessionCreatesItsStyleAndALockedOneOnlyTellsWhy()
    {
        using (GameServer server = new GameServer(GameSetting.GetAAAPort()))
        {
            LoginUI ui = LoginScreensTests.LoginLevel().GetComponent<LoginUI>();
            ui.accountInput.text = ui.passwordInput.text = "professional";
            ui.startBtn.SendMessage("OnClick");
            CharCreate create = null;
            // The assignment inside the lambda keeps the CharCreate it found; infoPanel can still
            // be null for a short time after the component appears.
            Assert.True(Program.RunUntil(() => (create = Object.FindObjectOfType<CharCreate>()) != null && create.infoPanel != null, 400));
            Program.RunUntil(() => false, 20); // the half icons slide in; the first one ends selected
            try
            {
                // the web's mask locks the third profession (style 5): a tip, no choice
                GameInitCtr.iCanCreateMummy = 63 & ~(1 << 4);
                U3DUtil.FindChild(create.objHalfIcons[2], "btn").SendMessage("OnClick");
                Assert.Equal(L.CharCreate_6, MessageM.dialog.GetComponent<MessageDialog>().contentOb.text);
                // The fourth icon is the profession the character is created with at the end
                // (style 3, gender 2).
                U3DUtil.FindChild(create.objHalfIcons[3], "btn").SendMessage("OnClick");
                // a name typed on stops at 12 letters (the field's maxChars) and stays when another profession is looked at;
                // the random button gives a random name again, which the next profession changes for its own
                string typed = (create.edtName.text + "之刃的守护者").Substring(0, 12);
                // OnInput is sent, rather than setting text, so that the field's own maxChars
                // limit applies.
                create.edtName.SendMessage("OnInput", "之刃的守护者");
                Assert.Equal(typed, create.edtName.text);
                U3DUtil.FindChild(create.objHalfIcons[0], "btn").SendMessage("OnClick");
                U3DUtil.FindChild(create.objHalfIcons[3], "btn").SendMessage("OnClick");
                Assert.Equal(typed, create.edtName.text);
                create.btnRandomName.SendMessage("OnClick");
                string random = create.edtName.text;
                Assert.NotEqual(typed, random);
                // pressed again, it draws from all the key's lines: more than one name comes up
                System.Collections.Generic.HashSet<string> drawn = new System.Collections.Generic.HashSet<string>();
                for (int i = 0; i < 20; i++)
                {
                    create.btnRandomName.SendMessage("OnClick");
                    drawn.Add(create.edtName.text);
                }
                Assert.True(drawn.Count > 1);
                U3DUtil.FindChild(create.objHalfIcons[0], "btn").SendMessage("OnClick");
                // Unlike a typed name (checked above), a random name is replaced when another
                // profession is chosen.
                Assert.NotEqual(random, create.edtName.text);
                U3DUtil.FindChild(create.objHalfIcons[3], "btn").SendMessage("OnClick");
                // no name: refused
                string name = create.edtName.text;
                create.edtName.text = " ";
                // Button 1 of the info panel is the create button.
                create.infoPanel.GetButton(1).SendMessage("OnClick");
                Assert.Equal(L.CharCreate_2, MessageM.dialog.GetComponent<MessageDialog>().contentOb.text);
                // A few frames give a command sent by mistake time to arrive before checking that
                // none came.
                Program.RunUntil(() => false, 3);
                Assert.Null(server.Last("CMD_CREATE_NEW_CHAR"));
                create.edtName.text = name;
                create.infoPanel.GetButton(1).SendMessage("OnClick");
                Assert.True(Program.RunUntil(() => server.Last("CMD_CREATE_NEW_CHAR") != null, 100));
                Assert.Equal(3, server.Last("CMD_CREATE_NEW_CHAR").AsMapping["new_channels"].AsMapping["style"].AsInt);
                Assert.Equal(2, server.Last("CMD_CREATE_NEW_CHAR").AsMapping["gender"].AsInt);
            }
            finally
            {
                // The mask is static, so it is put back to 63 for later tests; waiting for the
                // game lets the creation finish before the link closes.
                GameInitCtr.iCanCreateMummy = 63;
                Program.RunUntil(() => ME.isInGame, 200);
                Communicate.Disconnect();
            }
        }
    }
}
