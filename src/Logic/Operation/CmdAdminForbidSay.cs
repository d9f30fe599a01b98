namespace Logic
{
    public static partial class Operation
    {
        public class CmdAdminForbidSay
        {
            public static void Go(string userName, int result)
            {
                Communicate.Send2GS("CMD_ADMIN_FORBID_SAY", PackArgs("user_name", userName, "result", result));
            }
        }
    }
}
