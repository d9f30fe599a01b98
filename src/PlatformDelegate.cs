/*
 * Bridges platform login events to the game. A successful auth result forwards the account,
 * password, configured AAA address, client version and every returned field (plus the client
 * platform) to the login command. A non-zero status instead shows the platform's message, or the
 * status code in a formatted error. Logout waits for loading to finish, then disconnects and loads
 * the Login scene.
 */
using Logic;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class PlatformDelegate : MonoBehaviour
{
    void Awake()
    {
        PlatformSupport.doAuthResult += new PlatformSupport.OnPlatformResult(doAuthResult);
        PlatformSupport.doLogout += new PlatformSupport.OnPlatformResult(doLogout);
    }

    void doAuthResult(int status, IDictionary<string, string> args)
    {
        if (status != 0)
        {
            if (args.ContainsKey("message"))
            {
                App.alart.Show(args["message"]);
            }
            else
            {
                App.alart.Show(string.Format(L.CmdLogin_3, status.ToString()));
            }

            return;
        }

        string account = Toolkit.GetValue(args, "account", string.Empty);
        string pass = Toolkit.GetValue(args, "password", string.Empty);
        string ip = GameSetting.GetAAAIp();
        int port = GameSetting.GetAAAPort();

        LPC.LPCValue mapping = LPC.LPCValueFactory.CreateMapping();
        foreach (string key in args.Keys)
        {
            // Every field of the auth response is copied as a string value into the LPC mapping
            // sent with the login command.
            mapping.AsMapping.Add(key, LPC.LPCValueFactory.Create(args[key]));
        }
        mapping.AsMapping.Add("client", LPC.LPCValueFactory.Create(LoginUtil.platform));

        Logic.Operation.CmdLoginAAA.Go(account, pass, ip, port, App.ver, mapping);
    }

    void doLogout(int status, IDictionary<string, string> args)
    {
        StartCoroutine(DelayLogout());
    }

    IEnumerator DelayLogout()
    {
        // Checks once per frame until no scene is loading and the full-screen loading UI is
        // hidden, so the disconnect and scene change never start during a load.
        while (SceneM.IsLoading || FullLoadingUI.instance.gameObject.activeInHierarchy)
        {
            yield return null;
        }

        //如果登录动画没播放完整，则暂缓切换滚动
        yield return new WaitForMSeconds(100);

        Communicate.Disconnect();
        SceneM.Instance.Load("Login", true);
    }
}
