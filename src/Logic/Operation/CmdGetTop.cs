namespace Logic
{
    public static partial class Operation
    {
        public class CmdGetTop
        {
            public static void Go(string arg0)
            {
                Communicate.Send2GS("CMD_GET_TOP", PackArgs("arg0", arg0));
            }
        }
    }
}
