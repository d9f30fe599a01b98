/*
 * Opens a connection to the given ip and port, then sends CMD_LOGIN with the account under
 * "account".
 */
namespace Logic
{
    public static partial class Operation
    {
        /// <summary>
        /// 快速登录：直接连上游戏服务器
        /// </summary>
        public class CmdLogin
        {
            public static void Go(string account, string ip, int port)
            {
                // When Communicate.Connect returns false the method ends here and no login command
                // is sent.
                if (!Communicate.Connect(ip, port)) return;
                Communicate.Send2GS("CMD_LOGIN", PackArgs("account", account));
            }
        }
    }
}
