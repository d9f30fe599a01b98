/*
 * Sends CMD_FETCH_PET_DATA through Communicate.Send2GS, packing id under the key id.
 */
namespace Logic
{
    public static partial class Operation
    {
        public class CmdFetchPetData
        {
            public static void Go(int id)
            {
                Communicate.Send2GS("CMD_FETCH_PET_DATA", PackArgs("id", id));
            }
        }
    }
}
