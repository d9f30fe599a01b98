/*
 * Sends CMD__SP_EXCHANGE with a string arg0 and an integer arg1 packed into a mapping.
 */
namespace Logic
{
    public static partial class Operation
    {
        public class Cmd_sp_exchange
        {
            public static void Go(string arg0, int arg1)
            {
                Communicate.Send2GS("CMD__SP_EXCHANGE", PackArgs("arg0", arg0, "arg1", arg1));
            }
        }
    }
}
