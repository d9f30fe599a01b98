/*
 * Sends CMD_FETCH_WANTED_BONUS through Communicate.Send2GS, packing selectedID under the key
 * selected_id.
 */
namespace Logic
{
    public static partial class Operation
    {
        public class CmdFetchWantedBonus
        {
            public static void Go(int selectedID)
            {
                Communicate.Send2GS("CMD_FETCH_WANTED_BONUS", PackArgs("selected_id", selectedID));
            }
        }
    }
}
