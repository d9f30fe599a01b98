namespace Logic
{
    public static partial class Operation
    {
        public class CmdOpActivityFetchBonus
        {
            public static void Go(int activityID, int _selectedID)
            {
                Communicate.Send2GS("CMD_OP_ACTIVITY_FETCH_BONUS", PackArgs("activity_id", activityID, "_selected_id", _selectedID));
            }
        }
    }
}
