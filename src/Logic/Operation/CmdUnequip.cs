namespace Logic
{
    public static partial class Operation
    {
        public class CmdUnequip
        {
            public static void Go(string rid, string rid1, string freepos)
            {
                Communicate.Send2GS("CMD_UNEQUIP", PackArgs("rid", rid, "rid1", rid1, "freepos", freepos));
            }
        }
    }
}
