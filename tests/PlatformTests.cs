/*
 * Checks that the started game has already initialised its platform on the qc channel. It then
 * calls PlatformSupport.Auth with an account and password and reads the CMD_LOGIN_AAA that a
 * GameServer on the AAA port records, including the channel nested under extra.
 */
using GameServerStandIn;
using Logic;
using Logic.LPC;
using UnityEngine;
using Xunit;

// The login platform comm.ini names (QCPlatform): created and initialised at the start; its Auth logs in
public class PlatformTests
{
    [Fact]
    public void ThePlatformOfTheSettingsIsInitialisedAndItsAuthLogsIn()
    {
        Assert.True(StartTests.started);
        Assert.True(PlatformSupport.IsInitFinished);
        Assert.Equal("qc", PlatformSupport.DefaultAuthChannel);

        using (GameServer server = new GameServer(GameSetting.GetAAAPort()))
        {
            PlatformSupport.Auth(null, "third", "secret", null);
            Assert.True(Program.RunUntil(() => server.Last("CMD_LOGIN_AAA") != null, 200));
            LPCValue login = server.Last("CMD_LOGIN_AAA");
            Assert.Equal("third", login.AsMapping["account"].AsString);
            Assert.Equal("secret", login.AsMapping["password"].AsString);
            Assert.Equal("qc", login.AsMapping["extra"].AsMapping["channel"].AsString);
            // The connection is closed before the using block disposes the server.
            Communicate.Disconnect();
        }
    }
}
