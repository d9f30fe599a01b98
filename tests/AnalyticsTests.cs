using System;
using System.Linq;
using Logic;
using UnityEngine;
using Xunit;

// The additions comm.ini names (ADSupport, DataAnalyzeCollect) report a login and three minutes online to their SDKs
public class AnalyticsTests : IDisposable
{
    readonly BagTests bag = new BagTests();

    public void Dispose() { bag.Dispose(); }

    [Fact]
    public void ALoginAndThreeMinutesOnlineReachTheAnalyticsSdks()
    {
        string rid = ME.GetRid();
        Assert.Contains("Login bagger@" + rid, DataEyeSupport.calls);
        Assert.Contains("com.wellevel.www.Wellevel.afSendTrackingWithEvent(login, )", AndroidJavaObject.calls);

        // One second past the three minutes, so the online timer has fired; the report still says
        // time=180.
        Engine.Frame(181f);
        // A condition that is never true just runs two passes, letting the timer's report be
        // handled.
        Program.RunUntil(() => false, 2);
        Assert.Equal("OnEvent online account=bagger,rid=" + rid + ",time=180", DataEyeSupport.calls.Last(c => c.StartsWith("OnEvent online")));
    }

    // a second login within the three minutes makes the online timer again under its name: the first one's goes, one report
    [Fact]
    public void ASecondLoginWithinThreeMinutesReportsItsThreeMinutesOnlineOnce()
    {
        bag.LoginAnother("other");
        // The earlier online reports are counted and skipped, so the check covers only what
        // follows the second login: exactly one report, under the new account.
        int before = DataEyeSupport.calls.Count(c => c.StartsWith("OnEvent online"));
        Engine.Frame(181f);
        Program.RunUntil(() => false, 2);
        Assert.Equal(new[] { "OnEvent online account=other,rid=" + ME.GetRid() + ",time=180" },
            DataEyeSupport.calls.Where(c => c.StartsWith("OnEvent online")).Skip(before));
    }
}
