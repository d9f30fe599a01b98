// Stand-in for the TalkingData analytics SDK (not its code): records the calls, sends nothing.
using System.Collections.Generic;

public static class TalkingDataGA
{
    public static readonly List<string> calls = new List<string>();

    public static void OnStart(string appId) { calls.Add("OnStart " + appId); }

    public static void OnEnd() { calls.Add("OnEnd"); }
}

public class TDGAAccount
{
    public static TDGAAccount SetAccount(string accountId)
    {
        TalkingDataGA.calls.Add("SetAccount " + accountId);
        return new TDGAAccount();
    }
}
