/*
 * Sends CMD_GET_COMPOSE_PET through Communicate.Send2GS with petID packed under the key "pet_id".
 */
namespace Logic
{
    public static partial class Operation
    {
        public class CmdGetComposePet
        {
            public static void Go(int petID)
            {
                Communicate.Send2GS("CMD_GET_COMPOSE_PET", PackArgs("pet_id", petID));
            }
        }
    }
}
