using System;
using System.Linq;
using Logic;
using Logic.LPC;
using UnityEngine;
using Xunit;

// The cross-server war of a logged-in user: the stage and its times from the server, the planes page of the world
// map (PlanesWar), its rules page, sign-up, the war's own screen (CrossWar) with its team, groups, final and records
public class CrossWarTests : IDisposable
{
    readonly BagTests bag = new BagTests();
    readonly int now = Communicate.ServerTime;

    public void Dispose() { bag.Dispose(); }

    void Push(string msg, string lpc)
    {
        bag.server.Push(msg, LPCRestoreString.RestoreFromString(lpc));
    }

    void Update(string dbase)
    {
        Push("msg_object_updated", "([\"rid\":\"" + ME.GetRid() + "\",\"dbase\":" + dbase + ",])");
    }

    // the war's stage with the times of its stages (seconds from now)
    void Stage(string stage)
    {
        Push("msg_cross_stage_type", "([\"stage\":\"" + stage + "\",\"group\":\"高级区\",\"timeout\":([\"vote\":" + (now - 7200) +
            ",\"sign_up\":" + (now + 1800) + ",\"group_prepare\":" + (now + 3600) + ",\"group1\":" + (now + 5400) +
            ",\"final_prepare\":" + (now + 86400) + ",\"final\":" + (now + 90000) + ",]),])");
        Assert.True(Program.RunUntil(() => CrossWarM.GetCrossStage() == stage, 100));
    }

    // hh：mm：ss to a time from now, as the screens count down
    static string Left(int t)
    {
        t -= Communicate.ServerTime;
        return string.Format("{0}：{1}：{2}", (t / 3600).ToString("D2"), (t % 3600 / 60).ToString("D2"), (t % 60).ToString("D2"));
    }

    PlanesWar OpenPlanesWar()
    {
        // as the world map's planes page (WorldMapPlanes.OpenMap) shows it
        PlanesWar.Show(FullScreenHardPoint.instance.transform);
        Assert.True(Program.RunUntil(() => PlanesWar.instance != null, 100));
        Program.RunUntil(() => false, 2);
        return PlanesWar.instance;
    }

    [Fact]
    public void TheStageAndItsTimesShowOnThePlanesPageAndTheRulesPage()
    {
        Stage("vote");
        PlanesWar planes = OpenPlanesWar();
        DateTime signUp = GameUtil.GetServerTime(now + 1800);
        Assert.Equal("[ffc75a]" + string.Format(L.CrossWarTeamViewList_13, GameUtil.GetWeekStr(now + 1800), signUp.ToString("HH：mm")), planes.startTime.text);
        Assert.False(planes.label1.gameObject.activeSelf);

        Stage("sign_up");
        Program.RunUntil(() => false, 2);
        Assert.Equal("[ffc75a]" + L.CrossWarTeamViewList_11 + Left(now + 3600), planes.startTime.text);
        Assert.Equal(L.PlanesWar_6, planes.label1.text);

        // the groups are prepared; a user not signed up waits for the final
        Stage("group_prepare");
        Assert.True(Program.RunUntil(() => bag.server.Last("CMD_GET_CROSS_MY_TEAM_INFO") != null, 100));
        Program.RunUntil(() => false, 2);
        Assert.Equal("[ffc75a]" + L.CrossWarTeamViewList_6 + Left(now + 90000), planes.startTime.text);
        Assert.True(planes.teamViewBtnPanel.activeSelf);

        Stage("final_prepare");
        Program.RunUntil(() => false, 2);
        Assert.Equal("[ffc75a]" + L.CrossWar_12 + Left(now + 90000), planes.startTime.text);

        // the rules page: the final's instructions and rewards, its time, and the bonus asked of the server
        planes.infoBtn.SendMessage("OnClick");
        Assert.True(Program.RunUntil(() => UnityEngine.Object.FindObjectOfType<CrossWarRules>() != null, 100));
        CrossWarRules rules = UnityEngine.Object.FindObjectOfType<CrossWarRules>();
        Assert.True(Program.RunUntil(() => bag.server.Last("CMD_CROSS_GET_BONUS_INFO") != null, 100));
        Program.RunUntil(() => false, 2);
        Assert.Equal(L.CrossWarRules_6, rules.label1.text);
        Assert.Equal("[ffc75a]" + L.CrossWar_12 + Left(now + 90000), rules.warTime.text);

        Push("MSG_CROSS_BONUS_INFO", "([\"stage\":\"none\",\"type\":\"\",])");
        Assert.True(Program.RunUntil(() => rules.items.Count == 2, 100));
        string text = rules.GetComponentInChildren<ScrollInfoPanel>().scrollText.GetComponentInChildren<UILabel>().text;
        Assert.Contains(string.Format(L.CALC_CROSSWAR_DESC_2, 2000000, 1430, 14), text);
    }
}
