/*
 * A platform implementation that needs no native SDK: Init and Auth report success at once, and
 * registration goes to an HTTP endpoint taken from config. The forum and homepage open configured
 * URLs, and fall back to NativePlatform's native calls when no URL is set.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class QCPlatform : NativePlatform
{
	public override void Init()
	{
		// Reports status 0 right away, so init completes without any round trip.
		IDictionary<string, string> args = new Dictionary<string, string>{{"status", "0"}};
		NotifyInitResult(args);
	}

	/// <summary>
	/// Accepts any credentials and echoes them back with status 0. No server is asked.
	/// </summary>
	public override void Auth(string channel, string account, string pwd, IDictionary<string, string> extra)
	{
		Dictionary<string, string> result = new Dictionary<string, string>(extra);
        result.Add("channel", channel);
		result.Add("account", account);
		result.Add("password", pwd);
		result.Add("status", "0");
		NotifyAuthResult(result);
	}

    public override void Register(string channel, string account, string pwd, IDictionary<string, string> extra)
    {
        StartCoroutine(_register(channel, account, pwd, extra));
    }

    /// <summary>
    /// The final status is 0 for success, 1 when the server reports failure, and -1 when
    /// RegisterURL is missing or the request fails.
    /// </summary>
    IEnumerator _register(string channel, string account, string pwd, IDictionary<string, string> extra)
    {
        Dictionary<string, string> result = new Dictionary<string, string>(extra);
        result.Add("account", account);
        result.Add("password", pwd);
        result.Add("status", "-1");

        // 注册成功后请通过extra取得渠道信息
        // 返参中的result，message需要和注册服务器约定好返回值
        // 注册对话框通过调用PlatformSupport.Register完成注册
        string source = extra.ContainsKey("distributeSign") ? extra["distributeSign"] : "qc";
        // 注册渠道信息（获取的平台问卷渠道ID）
        string ina = extra.ContainsKey("ina") ? extra["ina"] : string.Empty;

        if (!PlatformSupport.config.ContainsKey("RegisterURL"))
        {
            result["message"] = LanguageSupport.StringValue(LanguageKey.unsupport_register);
            NotifyRegisterResult(result);
            yield break;
        }

        // RegisterURL is a format string whose {0} to {3} receive the escaped account, password,
        // source and ina, in that order.
        string url = string.Format(PlatformSupport.config["RegisterURL"], WWW.EscapeURL(account), WWW.EscapeURL(pwd), WWW.EscapeURL(source), WWW.EscapeURL(ina));
        WWW www = new WWW(url);
        while (!www.isDone)
        {
            yield return null;
        }
        // The connection-failure message is set first, so an HTTP error keeps it along with status
        // -1.
        result["message"] = LanguageSupport.StringValue(LanguageKey.conn_reg_failed);
        if (string.IsNullOrEmpty(www.error))
        {
            IDictionary<string, string> retMap = ToDictoryary(www.text.Trim());
            // The reply is parsed as JSON. A missing "result" counts as failure, and any value
            // other than "fail" counts as success.
            if (!retMap.ContainsKey("result") || retMap["result"].Equals("fail"))
            {
                result["status"] = "1";
                if (retMap.ContainsKey("msg"))
                {
                    result["message"] = retMap["msg"];
                }
            }
            else
            {
                result["status"] = "0";
            }
        }
        NotifyRegisterResult(result);
    }

    public override void ShowBBS()
    {
        if (!PlatformSupport.config.ContainsKey("BBSURL"))
        {
            base.ShowBBS();
            return;
        }

        // In the web player, the page opens through browser JavaScript, and everywhere else
        // through Application.OpenURL.
        if (Application.isWebPlayer)
        {
            Application.ExternalEval(string.Format("window.open('{0}')", PlatformSupport.config["BBSURL"]));
        }
        else
        {
            Application.OpenURL(PlatformSupport.config["BBSURL"]);
        }
    }

    public override void ShowHomepage()
    {
        if (!PlatformSupport.config.ContainsKey("HomepageURL"))
        {
            base.ShowHomepage();
            return;
        }

        if (Application.isWebPlayer)
        {
            Application.ExternalEval(string.Format("window.open('{0}')", PlatformSupport.config["HomepageURL"]));
        }
        else
        {
            Application.OpenURL(PlatformSupport.config["HomepageURL"]);
        }
    }
}
