/*
 * Sends CMD_GET_EXTEND_LIBRARY_BONUS through Communicate.Send2GS, with index packed under the key
 * "index".
 */
namespace Logic
{
    public static partial class Operation
    {
        public class CmdGetExtendLibraryBonus
        {
            public static void Go(int index)
            {
                Communicate.Send2GS("CMD_GET_EXTEND_LIBRARY_BONUS", PackArgs("index", index));
            }
        }
    }
}
