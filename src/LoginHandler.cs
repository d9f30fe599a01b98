/*
 * Draws an express login button when GameSetting.GetExpressIp is non-null at Awake. Pressing it
 * logs in with the typed account straight to the configured address and port, and remembers the
 * account in PlayerPrefs.
 */
using UnityEngine;
using static Logic.Operation;

/// <summary>
/// 登录界面处理
/// </summary>
public class LoginHandler : MonoBehaviour
{
    public UIInput accountInput;

    private bool enableExpressLogin = false;

    void Awake()
    {
        Scheduler.Call(delegate()
        {
            if (Logic.GameSetting.GetExpressIp() != null)
            {
                enableExpressLogin = true;
            }
        });
    }

    //快速登录按钮
    void OnGUI()
    {
        if (!enableExpressLogin) return;//dont enable express login

        Rect rect = new Rect(0, 0, 150, 50);
        // This centres the button and then shifts it left 200 pixels: a 1024-wide screen gives
        // (1024-150)/2-200 = 237.
        rect.x = (Screen.width - rect.width) / 2 - 200;
        // The bottom margin scales with screen height: at 768 high, y = 768-50-80 = 638.
        rect.y = Screen.height - rect.height - 80 * Screen.height / 768;

        if (GUI.Button(rect, "快速登录"))
        {
            string accountname = accountInput.text.Trim();
            if (accountname == string.Empty)
            {
                App.log.Trace("ExpressLoginButton.cs", "请输入帐号名！");
                return;
            }

            accountname = accountname.Replace("@", "#");

            string ip = Logic.GameSetting.GetExpressIp();

            int port = Logic.GameSetting.GetExpressPort();
            // An empty address string falls back to the local loopback address.
            if (System.String.IsNullOrEmpty(ip))
            {
                ip = "127.0.0.1";
            }
            Logic.Communicate.AccountInfo.Clear();
            Logic.Communicate.AccountInfo.Set("account", accountname);
            CmdLogin.Go(accountname, ip, port);
            //缓存登录信息

            PlayerPrefs.SetString("account", accountname.Replace("#", "@"));
        }
    }
}
