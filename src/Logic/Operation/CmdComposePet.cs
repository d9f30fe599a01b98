/*
 * Sends CMD_COMPOSE_PET through Communicate.Send2GS, packing petID under the key pet_id.
 */
namespace Logic
{
    public static partial class Operation
    {
        public class CmdComposePet
        {
            public static void Go(int petID)
            {
                Communicate.Send2GS("CMD_COMPOSE_PET", PackArgs("pet_id", petID));
            }
        }
    }
}
