namespace Logic
{
    public static partial class Operation
    {
        public class CmdUpgradeBookLevel
        {
            public static void Go(string rid, string arg1)
            {
                Communicate.Send2GS("CMD_UPGRADE_BOOK_LEVEL", PackArgs("rid", rid, "arg1", arg1));
            }
        }
    }
}
