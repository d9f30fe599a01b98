/*
 * Sends CMD_LINEAGE_EXTRACT through Communicate.Send2GS; the iD parameter goes out under the key
 * "i_d".
 */
namespace Logic
{
    public static partial class Operation
    {
        public class CmdLineageExtract
        {
            public static void Go(int iD)
            {
                Communicate.Send2GS("CMD_LINEAGE_EXTRACT", PackArgs("i_d", iD));
            }
        }
    }
}
