/*
 * Passes a script string to the game server unchanged, as the single "script" entry of the
 * CMD_DEBUG_EXECUTE_SCRIPT mapping.
 */
namespace Logic
{
    public static partial class Operation
    {
        /// <summary>
        /// 调试：让服务器执行一段脚本（GM 调试窗口用）
        /// </summary>
        public class DebugExecuteScript
        {
            public static void Go(string script)
            {
                Communicate.Send2GS("CMD_DEBUG_EXECUTE_SCRIPT", PackArgs("script", script));
            }
        }
    }
}
