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

    // as MissionTargetTrace.OpenSettingUI opens it
    static SystemMenu OpenSystemMenu()
    {
        SystemMenu menu = null;
        ResourceCtr.DownLoad("prefabs/system/SystemMenu", prefab =>
        {
            menu = GameObjectLoader.Instantiate(prefab as GameObject, Camera.main != null ? Camera.main.transform : null).GetComponent<SystemMenu>();
        });
        Assert.True(Program.RunUntil(() => menu != null, 100));
        Program.RunUntil(() => false, 2);
        return menu;
    }

    static string[] Texts(Component parent)
    {
        return parent.GetComponentsInChildren<UILabel>().Where(l => l.gameObject.activeInHierarchy).Select(l => l.text).ToArray();
    }

    [Fact]
    public void LoggingOutFromTheSystemMenuSendsLogoutAndTheClosedLinkLeadsToLogin()
    {
        SystemMenu menu = OpenSystemMenu();
        Assert.False(menu.bindAccountBtn.gameObject.activeSelf);

        menu.logoutBtn.SendMessage("OnClick");
        Confirm();
        Assert.True(Program.RunUntil(() => bag.server.Last("CMD_LOGOUT") != null, 100));
        Assert.True(ReconnectCtr.normalDisconnect);
        Assert.True(Program.RunUntil(() => menu == null, 5));

        // the server ends the session by closing the link
        bag.server.DropClients();
        Assert.True(Program.RunUntil(() => SceneM.CurrScene == "Login" && !SceneM.IsLoading, 200));
    }

    [Fact]
    public void TheGameStrategyListsItsDirectoriesTitlesAndPagesFromTheirTables()
    {
        OpenSystemMenu().gameStrategyBtn.SendMessage("OnClick");
        Assert.True(Program.RunUntil(() => GameStrategy.singleton != null && GameStrategy.singleton.rightTitle.text != "", 100));
        GameStrategy strategy = GameStrategy.singleton;
        Assert.Equal(new[] { "[ffc75a]strategy_list_1" }, Texts(strategy.directoryGrid));
        Assert.Equal(new[] { "[b6ff83]strategy_title_11", "[b6ff83]strategy_title_12" }, Texts(strategy.titleGrid));
        Assert.Equal("strategy_title_11", strategy.rightTitle.text);
        Assert.Equal(new[] { "\n[b6ff83]1.guild_1", "guild_desc_1" }, Texts(strategy.labels.transform));

        strategy.titleGrid.GetComponentsInChildren<StrategyTitleItem>()[1].SendMessage("OnClick");
        Engine.Frame();
        Assert.Equal("strategy_title_12", strategy.rightTitle.text);
        Assert.Equal(new[] { "\n[b6ff83]1.guild_2", "guild_desc_2" }, Texts(strategy.labels.transform));
        strategy.closeBtn.SendMessage("OnClick");
        Engine.Frame();
        Assert.True(GameStrategy.singleton == null);
    }
}
