/*
 * Connects to ip and port, resets Communicate.AccountInfo to hold the account, then sends
 * CMD_LOGIN_AAA with account, password, version and extra.
 */
using Logic.LPC;

namespace Logic
{
    public static partial class Operation
    {
        /// <summary>
        /// 连上帐号服务器并登录
        /// </summary>
        public class CmdLoginAAA
        {
            public static void Go(string account, string password, string ip, int port, string version, LPCValue extra)
            {
                // A failed connect returns before AccountInfo is touched, so values from any
                // earlier login stay and nothing is sent.
                if (!Communicate.Connect(ip, port)) return;
                // 登录的帐号，绑定帐号、统计和建角色时读
                Communicate.AccountInfo.Clear();
                Communicate.AccountInfo.Set("account", account);
                Communicate.Send2GS("CMD_LOGIN_AAA", PackArgs("account", account, "password", password, "version", version, "extra", extra));
            }
        }
    }
}
