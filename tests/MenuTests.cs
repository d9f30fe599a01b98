using System;
using System.Linq;
using Logic;
using Logic.LPC;
using UnityEngine;
using Xunit;

// The system menu, level-up, help pages and the common dialogs of the main city (issue 20)
public class MenuTests : IDisposable
{
    readonly BagTests bag = new BagTests();

    public void Dispose() { bag.Dispose(); }

    static void Confirm()
    {
        Program.RunUntil(() => false, 2);
        U3DUtil.FindChildDeep(MenuFactory.dialog, "confirmButton").SendMessage("OnClick");
    }

    [Fact]
    public void LoggingOutFromTheSystemMenuSendsLogoutAndTheClosedLinkLeadsToLogin()
    {
        // as MissionTargetTrace.OpenSettingUI opens it
        SystemMenu menu = null;
        ResourceCtr.DownLoad("prefabs/system/SystemMenu", prefab =>
        {
            menu = GameObjectLoader.Instantiate(prefab as GameObject, Camera.main != null ? Camera.main.transform : null).GetComponent<SystemMenu>();
        });
        Assert.True(Program.RunUntil(() => menu != null, 100));
        Program.RunUntil(() => false, 2);
        Assert.False(menu.bindAccountBtn.gameObject.activeSelf);

        menu.logoutBtn.SendMessage("OnClick");
        Confirm();
        Assert.True(Program.RunUntil(() => bag.server.Last("CMD_LOGOUT") != null, 100));
        Assert.True(ReconnectCtr.normalDisconnect);
        Assert.True(menu == null);

        // the server ends the session by closing the link
        bag.server.DropClients();
        Assert.True(Program.RunUntil(() => SceneM.CurrScene == "Login" && !SceneM.IsLoading, 200));
    }
}
