/*
 * Sends CMD_GET_TOP through Communicate.Send2GS, with the type string packed under "type".
 */
namespace Logic
{
    public static partial class Operation
    {
        public class CmdGetTop
        {
            public static void Go(string type)
            {
                Communicate.Send2GS("CMD_GET_TOP", PackArgs("type", type));
            }
        }
    }
}
