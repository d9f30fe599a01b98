/*
 * Sends CMD_GET_INVITATION_BONUS through Communicate.Send2GS, with selectedID packed under the key
 * "selected_id".
 */
namespace Logic
{
    public static partial class Operation
    {
        public class CmdGetInvitationBonus
        {
            public static void Go(int selectedID)
            {
                Communicate.Send2GS("CMD_GET_INVITATION_BONUS", PackArgs("selected_id", selectedID));
            }
        }
    }
}
