/*
 * Sends CMD_ADMIN_FORBID_SAY through Communicate.Send2GS; userName goes under the key name and
 * time under time.
 */
namespace Logic
{
    public static partial class Operation
    {
        public class CmdAdminForbidSay
        {
            public static void Go(string userName, int time)
            {
                Communicate.Send2GS("CMD_ADMIN_FORBID_SAY", PackArgs("name", userName, "time", time));
            }
        }
    }
}
