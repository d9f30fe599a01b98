/*
 * Reads the server list file through WWW with a version query and passes its text to ServerListM.
 * That text determines the dist names, the zones, and the AAA address and port that GameSetting
 * returns.
 */
using Logic;
using UnityEngine;
using Xunit;

public class ServerListTests
{
    [Fact]
    public void ServerListReadThroughWWWFillsServerListM()
    {
        // what GameInitCtr.LoadServerList does
        WWW www = new WWW(GameSetting.ServerlistFilePath + "?ver=1.0.0");
        // The WWW is already done when constructed, so no wait is needed.
        Assert.True(www.isDone);
        Assert.True(string.IsNullOrEmpty(www.error));
        ServerListM.Set(www.text);

        Assert.Equal(new[] { "1", "2" }, ServerListM.GetAllDistNames());
        Assert.Equal(new[] { "本机" }, ServerListM.GetAllZones());
        Assert.Equal("127.0.0.1", GameSetting.GetAAAIp());
        Assert.Equal(17777, GameSetting.GetAAAPort());
    }
}
