/*
 * Sends CMD_ENTER_INSTANCE through Communicate.Send2GS, packing name, which may be of any type,
 * under the key name.
 */
namespace Logic
{
    public static partial class Operation
    {
        public class CmdEnterInstance
        {
            public static void Go(object name)
            {
                Communicate.Send2GS("CMD_ENTER_INSTANCE", PackArgs("name", name));
            }
        }
    }
}
