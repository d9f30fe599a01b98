/*
 * Sends CMD_FETCH_INSTANCE_BONUS through Communicate.Send2GS, packing id under the key id.
 */
namespace Logic
{
    public static partial class Operation
    {
        public class CmdFetchInstanceBonus
        {
            public static void Go(int id)
            {
                Communicate.Send2GS("CMD_FETCH_INSTANCE_BONUS", PackArgs("id", id));
            }
        }
    }
}
