/*
 * Drives the Login level's screens against local GameServer and AccountWeb instances and checks
 * what reaches them: the server picked from the list, the quick game's account, the version check,
 * the login queue, the remembered fields, the agreement dialog, and the bind-account dialog's
 * password change and binding. Every LoginScreensTests case and the last BindAccountTests case
 * reload the level through LoginLevel, which clears what earlier cases left before loading. Most
 * cases put back the shared state they change (PlayerPrefs keys, ServerListM's list,
 * Application.quit, LoginUI.isQuickLogin, the open connection) in finally blocks.
 */
using System.Linq;
using GameServerStandIn;
using Logic;
using UnityEngine;
using Xunit;

// The other screens of the Login level and the announcement after login
public class LoginScreensTests
{
    /// <summary>
    /// Loads the Login scene again and returns the LoginUI's object; it is internal static so
    /// BindAccountTests can start the level the same way, and it needs StartTests.started set
    /// first.
    /// </summary>
    internal static GameObject LoginLevel()
    {
        Assert.True(StartTests.started);
        Program.RunUntil(() => false, 2); // a scene load other tests left pending goes first
        MessageM.Clear(); // and a message they left up, as a new process has none
        MessageM.Update();
        SceneM.Instance.Load("Login", true);
        // Waits on both the load flag and a LoginUI, up to 100 runs, so the caller gets the screen
        // of the finished load.
        Assert.True(Program.RunUntil(() => !SceneM.IsLoading && Object.FindObjectOfType<LoginUI>() != null, 100));
        return Object.FindObjectOfType<LoginUI>().gameObject;
    }

    /// <summary>
    /// Two servers, on 17777 and 17778: picking the second in the list must switch GameSetting's
    /// port at once and keep it through a restart of the level.
    /// </summary>
    [Fact]
    public void TheChosenServerIsTheOneLoggedInto()
    {
        using (GameServer first = new GameServer(17777))
        using (GameServer second = new GameServer(17778))
        {
            GameObject level = LoginLevel();
            // The recommended server's button opens the "servers" panel with the list.
            level.GetComponentInChildren<PhoneRecommendServer>().button.SendMessage("OnClick");
            Transform servers = level.transform.Find("servers");
            Assert.True(servers.gameObject.activeSelf);
            // Entries without a server are dropped, so index 0 is server "1" and index 1 is server
            // "2".
            PhoneServerInfoCtr[] listed = servers.GetComponentsInChildren<PhoneServerInfoCtr>().Where(s => s.server != null).ToArray();
            Assert.Equal(new[] { "1", "2" }, listed.Select(s => s.server).ToArray());
            // Choosing the second and confirming with sureButton sets the port to 17778 before any
            // login.
            listed[1].SendMessage("OnClick");
            servers.GetComponent<PhoneServerUI>().sureButton.SendMessage("OnClick");
            Assert.Equal(17778, GameSetting.GetAAAPort());
            // From here a login is made, so the finally block runs even when an assert fails.
            try
            {
                // the next start shows the server chosen, and logs into it
                level = LoginLevel();
                // The label read after the reload shows the choice was saved and read back by the
                // new start.
                Assert.Equal("本机 2", level.GetComponentInChildren<PhoneRecommendServer>().label.text);
                Assert.Equal(17778, GameSetting.GetAAAPort());
                Assert.True(Program.Login("chooser"));
                // Only the second server may see CMD_LOGIN_AAA, and ME.serverID becomes 2.
                Assert.NotNull(second.Last("CMD_LOGIN_AAA"));
                Assert.Null(first.Last("CMD_LOGIN_AAA"));
                Assert.Equal(2, ME.serverID);
            }
            finally
            {
                // The saved choice goes back to "1", so later cases that take
                // GameSetting.GetAAAPort() get the first server's port again.
                PlayerPrefs.SetString("recommend_server", "1");
                Communicate.Disconnect();
            }
        }
    }

    // the quick game: the account service (QuickGameLoginURL) takes the device's account, which then logs in
    [Fact]
    public void TheQuickGameLogsInTheDevicesAccountOnceTheAccountServiceTakesIt()
    {
        Assert.True(StartTests.started);
        // The game server listens on the port the current setting gives; the account service on
        // 17779.
        using (GameServer server = new GameServer(GameSetting.GetAAAPort()))
        using (AccountWeb web = new AccountWeb(17779))
        {
            try
            {
                LoginLevel().GetComponent<LoginUI>().quickBtn.SendMessage("OnClick");
                Assert.True(Program.RunUntil(() => server.Last("CMD_LOGIN_AAA") != null, 200));
                // Single also asserts that exactly one request reached the account service.
                Assert.StartsWith("/quick?id=", web.Requests.Single());
                string account = server.Last("CMD_LOGIN_AAA").AsMapping["account"].AsString;
                Assert.StartsWith("qg", account);
                // The account the login sends is the one in that request, bounded by '&' on both
                // sides, so the login uses the account the service took.
                Assert.Contains("&account=" + account + "&", web.Requests[0]);
                Assert.Equal(1, server.Last("CMD_LOGIN_AAA").AsMapping["extra"].AsMapping["quickgame"].AsInt);
                Assert.True(LoginUI.isQuickLogin);
            }
            finally
            {
                // The flag is static; BindAccountTests reads it, so it must not stay set.
                LoginUI.isQuickLogin = false;
                Communicate.Disconnect();
            }
        }
    }

    // a server of a later version than the game's (the server list's Version): the player is asked to update; cancelled, a
    // forced update (ForceUpdate=1) is alerted and the game quits, else the login goes on
    [Fact]
    public void ALaterServerVersionAsksToUpdateAndACancelledForcedUpdateQuits()
    {
        // The unchanged list text is kept so the finally block can restore it.
        string list = System.IO.File.ReadAllText(System.IO.Path.Combine(Application.streamingAssetsPath, "distlist.txt"));
        using (GameServer server = new GameServer(17777))
        {
            try
            {
                // what GameInitCtr.LoadServerList does with the list it reads
                ServerListM.Set(list.Replace("Version=1.0.0", "Version=9.0.0\nForceUpdate=1"));
                LoginUI login = LoginLevel().GetComponent<LoginUI>();
                login.accountInput.text = login.passwordInput.text = "updater";
                login.startBtn.SendMessage("OnClick");
                // The update dialog must appear within 20 runs; two more runs let it finish
                // opening before cancelButton is searched for deep in its children.
                Assert.True(Program.RunUntil(() => MenuFactory.dialog != null, 20));
                Program.RunUntil(() => false, 2);
                U3DUtil.FindChildDeep(MenuFactory.dialog, "cancelButton").SendMessage("OnClick");
                Assert.Equal(L.VER_CANCEL, MessageM.dialog.GetComponent<MessageDialog>().contentOb.text);
                // Allows at most 6 frames for Application.quit to be set after the alert.
                for (int i = 0; i < 6 && !Application.quit; i++)
                    Engine.Frame(1f);
                Assert.True(Application.quit);
                Assert.Null(server.Last("CMD_LOGIN_AAA"));

                // The flag is cleared by hand and the same login object is reused, now with a
                // later version but no ForceUpdate.
                Application.quit = false;
                ServerListM.Set(list.Replace("Version=1.0.0", "Version=9.0.0"));
                login.startBtn.SendMessage("OnClick");
                Assert.True(Program.RunUntil(() => MenuFactory.dialog != null, 20));
                Program.RunUntil(() => false, 2);
                U3DUtil.FindChildDeep(MenuFactory.dialog, "cancelButton").SendMessage("OnClick");
                // Cancelled without a forced update, the login goes on to the server.
                Assert.True(Program.RunUntil(() => server.Last("CMD_LOGIN_AAA") != null, 200));
                Assert.False(Application.quit);
            }
            finally
            {
                Application.quit = false;
                ServerListM.Set(list);
                Communicate.Disconnect();
            }
        }
    }

    // a full server queues the login: the player is told his place in the queue
    [Fact]
    public void AQueuedLoginIsToldItsPlaceInTheQueue()
    {
        using (GameServer server = new GameServer(GameSetting.GetAAAPort()))
        {
            try
            {
                LoginUI ui = LoginLevel().GetComponent<LoginUI>();
                ui.accountInput.text = ui.passwordInput.text = "queued";
                ui.startBtn.SendMessage("OnClick");
                Assert.True(Program.RunUntil(() => server.Last("CMD_LOGIN_AAA") != null, 200));
                // The push comes after the login request, as the queue answer would; position 12
                // must appear in L.MsgNotifyQueuePosition_1's text.
                server.Push("msg_notify_queue_position", Logic.LPC.LPCRestoreString.RestoreFromString("([\"position\":12,])"));
                Assert.True(Program.RunUntil(() => MessageM.dialog != null
                    && MessageM.dialog.GetComponent<MessageDialog>().contentOb.text == string.Format(L.MsgNotifyQueuePosition_1, 12), 100));
            }
            finally
            {
                Communicate.Disconnect();
            }
        }
    }

    // the remember boxes: an account and password logged in with both ticked fill the fields at the next start; the
    // password box unticked, only the account; the account box unticked, neither
    [Fact]
    public void TheRememberedAccountAndPasswordFillTheFieldsAtTheNextStart()
    {
        using (GameServer server = new GameServer(GameSetting.GetAAAPort()))
        {
            try
            {
                LoginUI ui = LoginLevel().GetComponent<LoginUI>();
                ui.accountInput.text = "keeper@example.com";
                ui.passwordInput.text = "kept123";
                ui.startBtn.SendMessage("OnClick");
                Assert.True(Program.RunUntil(() => server.Last("CMD_LOGIN_AAA") != null, 200));
                Assert.Equal("keeper#example.com", server.Last("CMD_LOGIN_AAA").AsMapping["account"].AsString); // '@' goes as '#'
                // The version sent is the list's, 1.0.0.
                Assert.Equal("1.0.0", server.Last("CMD_LOGIN_AAA").AsMapping["version"].AsString);
                // Disconnecting before each reload; each LoginLevel call reads the saved fields
                // again.
                Communicate.Disconnect();
                ui = LoginLevel().GetComponent<LoginUI>();
                Assert.Equal("keeper@example.com", ui.accountInput.text);
                Assert.Equal("kept123", ui.passwordInput.text);
                // Unticking the box needs no further login: the next start already leaves the
                // password empty, and unticking the account box then empties both.
                ui.passwordCheckBox.SendMessage("OnClick");
                ui = LoginLevel().GetComponent<LoginUI>();
                Assert.Equal("keeper@example.com", ui.accountInput.text);
                Assert.Equal(string.Empty, ui.passwordInput.text);
                ui.accountCheckBox.SendMessage("OnClick");
                ui = LoginLevel().GetComponent<LoginUI>();
                Assert.Equal(string.Empty, ui.accountInput.text);
                Assert.Equal(string.Empty, ui.passwordInput.text);
            }
            finally
            {
                // Both keys are removed so later starts show empty fields.
                PlayerPrefs.DeleteKey("account");
                PlayerPrefs.DeleteKey("password");
                Communicate.Disconnect();
            }
        }
    }

    // a server whose list says it has no agreement (agreement=none): the login screen has no agreement link
    [Fact]
    public void AServerWithoutAnAgreementHasNoAgreementLink()
    {
        string list = System.IO.File.ReadAllText(System.IO.Path.Combine(Application.streamingAssetsPath, "distlist.txt"));
        LoginLevel(); // the start's own server list read first
        try
        {
            // Adds agreement=none on its own line after aid=1.
            ServerListM.Set(list.Replace("aid=1", "aid=1\nagreement=none"));
            // The reload after the list is set is what the link's visibility is read from.
            Assert.False(LoginLevel().GetComponent<LoginUI>().agreementBtn.gameObject.activeSelf);
        }
        finally
        {
            ServerListM.Set(list);
        }
    }

    [Fact]
    public void AgreementShowsItsTextsAndIsAccepted()
    {
        GameObject level = LoginLevel();
        // 0 is stored, so it differs from the value acceptance must store.
        PlayerPrefs.SetInt("agreement", 0);
        Object.FindObjectOfType<LoginUI>().agreementBtn.SendMessage("OnClick");
        Assert.True(Program.RunUntil(() => AgreementUI.instance != null, 10));
        AgreementUI agreement = AgreementUI.instance;
        Program.RunUntil(() => false, 3);
        Assert.Equal("useAgreement", agreement.agreement1.GetComponentInChildren<UILabel>().text);
        Assert.Equal("secrecyAgreement", agreement.agreement2.GetComponentInChildren<UILabel>().text);
        // While gray the OK button stores nothing: the stored value stays 0 after the click.
        Assert.True(GrayCtr.IsGray(agreement.okBtn.gameObject));
        agreement.okBtn.SendMessage("OnClick");
        Assert.Equal(0, PlayerPrefs.GetInt("agreement", 0));
        // the player ticks both boxes: the OK button comes alive
        agreement.checkbox1.SendMessage("OnClick");
        Assert.True(GrayCtr.IsGray(agreement.okBtn.gameObject));
        agreement.checkbox2.SendMessage("OnClick");
        Assert.False(GrayCtr.IsGray(agreement.okBtn.gameObject));
        agreement.okBtn.SendMessage("OnClick");
        // Accepted, the stored value becomes GetAgreementVersion().
        Assert.Equal(GameSetting.GetAgreementVersion(), PlayerPrefs.GetInt("agreement", 0));
        Engine.Frame();
        // One frame later the dialog is destroyed; Unity's == compares a destroyed object equal to
        // null.
        Assert.True(agreement == null);
    }
}

/// <summary>
/// Opens the bind-account prefab under "Model" with the account info set first, as the system menu
/// would, and checks what reaches the account service on 17779.
/// </summary>
public class BindAccountTests
{
    // a bound account's change of password (ModifyPwdURL) goes to the account service once the two new ones agree
    [Fact]
    public void ABoundAccountsNewPasswordGoesToTheAccountService()
    {
        Assert.True(StartTests.started);
        using (AccountWeb web = new AccountWeb(17779))
        {
            // A bound account makes the dialog show its change-password part.
            Communicate.AccountInfo.Set("BindAccount", "player@example.com");
            Communicate.AccountInfo.Set("isBind", "true");
            GameObject dialog = GameObjectLoader.Instantiate(Resources.Load("prefabs/SystemMenu/ui_bindAccount") as GameObject, GameObject.Find("Model").transform);
            BindAccount bind = dialog.GetComponent<BindAccount>();
            Engine.Frame();
            Assert.True(bind.modifyPwdUI.activeSelf);
            // New passwords that differ are refused with L.LOGIN_INPUT_PASSWORD_SAME and no
            // request is sent.
            bind.modifyNewPwdInput.text = "secret1";
            bind.modifyNewPwdConfirmInput.text = "secret2";
            bind.modifyPwdbtn.SendMessage("OnClick");
            Program.RunUntil(() => false, 2);
            Assert.Equal(L.LOGIN_INPUT_PASSWORD_SAME, MessageM.dialog.GetComponent<MessageDialog>().contentOb.text);
            Assert.Empty(web.Requests);
            bind.modifyNewPwdConfirmInput.text = "secret1";
            bind.modifyPwdbtn.SendMessage("OnClick");
            // Once they agree, a request is sent and the dialog is destroyed, within 200 runs.
            Assert.True(Program.RunUntil(() => web.Requests.Count > 0 && bind == null, 200));
            // The account's '@' goes as '#', URL-encoded as %23.
            Assert.StartsWith("/modify?account=player%23example.com&oldpwd=", web.Requests[0]);
        }
    }

    [Fact]
    public void BindingAQuickAccountGoesToTheAccountServiceAndShowsItsAnswer()
    {
        Assert.True(StartTests.started);
        using (AccountWeb web = new AccountWeb(17779))
        {
            // Quick login mode with a "qg" account makes the dialog show its register-and-bind
            // part.
            LoginUI.isQuickLogin = true;
            Communicate.AccountInfo.Set("account", "qg2quick");
            // as the system menu opens it
            GameObject dialog = GameObjectLoader.Instantiate(Resources.Load("prefabs/SystemMenu/ui_bindAccount") as GameObject, GameObject.Find("Model").transform);
            BindAccount bind = dialog.GetComponent<BindAccount>();
            Engine.Frame();
            Assert.True(bind.regBindAccountUI.activeSelf);
            // an account that is no mail address of 6 to 23 letters, a password not of 6 to 16 or not repeated: refused
            foreach (string[] c in new[] {
                new[] { "", "secret1", "secret1", L.LOGIN_INPUT_ACCOUNT_ERR }, new[] { "a@b.c", "secret1", "secret1", L.LOGIN_INPUT_ACCOUNT_ERR2 },
                new[] { "player.example.com", "secret1", "secret1", L.REGISTER_ACCOUNT_FORMAT_ERR }, new[] { "player@example.com", "", "", L.LOGIN_INPUT_PASSWORD_ERR },
                new[] { "player@example.com", "12345", "12345", L.LOGIN_INPUT_PASSWORD_ERR3 }, new[] { "player@example.com", "secret1", "", L.LOGIN_INPUT_PASSWORD_ERR2 },
                new[] { "player@example.com", "secret1", "secret2", L.LOGIN_INPUT_PASSWORD_SAME } })
            {
                // Each row holds account, password, confirmation and the expected message: an
                // empty account gives ACCOUNT_ERR, a too-short address ERR2, no '@' FORMAT_ERR, an
                // empty password PASSWORD_ERR, five letters ERR3, an empty confirmation
                // PASSWORD_ERR2, differing ones PASSWORD_SAME.
                bind.accountInput.text = c[0];
                bind.passwordInput.text = c[1];
                bind.confPasswordInput.text = c[2];
                bind.confirmBtn.SendMessage("OnClick");
                // Two runs let the message dialog open before its text is read.
                Program.RunUntil(() => false, 2);
                Assert.Equal(c[3], MessageM.dialog.GetComponent<MessageDialog>().contentOb.text);
            }
            // No refused row may have reached the account service.
            Assert.Empty(web.Requests);
            bind.accountInput.text = "player@example.com";
            bind.passwordInput.text = "secret1";
            bind.confPasswordInput.text = "secret1";
            bind.confirmBtn.SendMessage("OnClick");
            Assert.True(Program.RunUntil(() => web.Requests.Count > 0 && bind == null, 200));
            // The request binds from the quick account to the new one.
            Assert.StartsWith("/bind?from=qg2quick&account=player%23example.com&pwd=", web.Requests[0]);
            Assert.Equal(L.BIND_SUCCEED, MessageM.dialog.GetComponent<MessageDialog>().contentOb.text);
            // A successful bind shows L.BIND_SUCCEED and marks the account info as bound.
            Assert.Equal("true", Communicate.AccountInfo.Query<string>("isBind"));
            // Cleared before the reload, so the next start is not in quick mode.
            LoginUI.isQuickLogin = false;
            // the next start fills in the account bound
            try
            {
                // The bound account was saved and fills the account field at the next start.
                Assert.Equal("player@example.com", LoginScreensTests.LoginLevel().GetComponent<LoginUI>().accountInput.text);
            }
            finally
            {
                PlayerPrefs.DeleteKey("account");
            }
        }
    }
}
