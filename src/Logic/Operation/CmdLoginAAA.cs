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
                if (!Communicate.Connect(ip, port)) return;
                Communicate.Send2GS("CMD_LOGIN_AAA", PackArgs("account", account, "password", password, "version", version, "extra", extra));
            }
        }
    }
}
