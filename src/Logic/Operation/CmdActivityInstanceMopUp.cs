/*
 * Sends CMD_ACTIVITY_INSTANCE_MOP_UP through Communicate.Send2GS, packing cn, which may be of any
 * type, under the key name.
 */
namespace Logic
{
    public static partial class Operation
    {
        public class CmdActivityInstanceMopUp
        {
            public static void Go(object cn)
            {
                Communicate.Send2GS("CMD_ACTIVITY_INSTANCE_MOP_UP", PackArgs("name", cn));
            }
        }
    }
}
