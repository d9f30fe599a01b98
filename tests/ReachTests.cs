using System;
using System.Linq;
using Logic;
using Logic.LPC;
using UnityEngine;
using Xunit;

// Screens that only a level or a menu of the first commit reaches, opened along that path
public class ReachTests : IDisposable
{
    readonly BagTests bag = new BagTests();

    public void Dispose() { bag.Dispose(); }

    void Push(string msg, string value)
    {
        bag.server.Push(msg, LPCRestoreString.RestoreFromString(value));
    }

    static bool Shown(string text)
    {
        return Program.RunUntil(() => MessageM.dialog != null && MessageM.dialog.GetComponent<MessageDialog>().contentOb.text == text, 100);
    }

    // the server puts the player in the demon map (room 1004, a world-map room): the WorldMap level's
    // WorldMapOpenStandalon opens the demon city at the highest floor reached (devil@rid's step)
    DemonCity EnterDemonMap(int step, int cd)
    {
        bag.SetUser("([\"level\":58,])");
        Push("msg_task_log_update", "([\"devil@" + ME.GetRid() + "\":([\"step\":" + step + ",\"cur_step\":1,\"cd\":" + cd + ",]),])");
        Assert.True(Program.RunUntil(() => ME.user.QueryAttrib("level") == 58 && TaskM.GetTaskInfo("devil@" + ME.GetRid()) != null, 100));
        Push("msg_enter_room", "([\"rno\":1004,])");
        Assert.True(Program.RunUntil(() => SceneM.CurrScene == "WorldMap" && DemonCity.instance != null && DemonCity.instance.data != null, 300));
        Program.RunUntil(() => false, 3);
        return DemonCity.instance;
    }

    static DemonCityItem Floor(DemonCity city, int i)
    {
        return city.allItems[i].GetComponent<DemonCityItem>();
    }

    [Fact]
    public void TheDemonMapOpensTheDemonCityWhereTheLastFloorReachedIsEntered()
    {
        DemonCity city = EnterDemonMap(2, 0);
        Assert.Equal("Devil1", city.instanceName);
        Assert.Equal(new[] { "[ffc75a]魔城一层", "[ffc75a]魔城二层", "[ffc75a]魔城三层" },
            Enumerable.Range(0, 3).Select(i => Floor(city, i).instanceName.text).ToArray());
        Assert.Equal(1, city.Selected);
        Assert.Equal("魔城二层说明\n", city.info.scrollText.GetComponentInChildren<UILabel>().text);

        city.info.GetButton(1).SendMessage("OnClick");
        Assert.True(Program.RunUntil(() => bag.server.Last("CMD_ENTER_TASK_INSTANCE") != null, 100));
        Assert.Equal("devil", bag.server.Last("CMD_ENTER_TASK_INSTANCE").AsMapping["type"].AsString);
        Assert.Equal(2, bag.server.Last("CMD_ENTER_TASK_INSTANCE").AsMapping["step"].AsInt);
    }

    [Fact]
    public void AFloorInItsCoolDownAndTheTreasureBeforeAllFloorsArePassedAreRefused()
    {
        // cd 2: the floors from the second on wait
        DemonCity city = EnterDemonMap(2, 2);
        Assert.Equal(0, city.Selected);
        Floor(city, 1).background.SendMessage("OnClick");
        Assert.True(Shown(L.DemonCityItem_5));
        Assert.Equal(0, city.Selected);

        MessageM.Clear();
        MessageM.Update();
        city.curTreasure.background.SendMessage("OnClick");
        Assert.True(Shown(string.Format(L.DemonTreasureItem_2, "魔城")));
        Assert.False(city.curTreasure.Select);
    }
}
