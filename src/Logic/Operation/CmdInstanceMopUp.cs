/*
 * Sends CMD_INSTANCE_MOP_UP through Communicate.Send2GS; the object cn goes out under the key
 * "name".
 */
namespace Logic
{
    public static partial class Operation
    {
        public class CmdInstanceMopUp
        {
            public static void Go(object cn)
            {
                Communicate.Send2GS("CMD_INSTANCE_MOP_UP", PackArgs("name", cn));
            }
        }
    }
}
