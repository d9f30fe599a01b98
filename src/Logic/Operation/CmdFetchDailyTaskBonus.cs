namespace Logic
{
    public static partial class Operation
    {
        public class CmdFetchDailyTaskBonus
        {
            public static void Go(string arg0, int selectedTask)
            {
                Communicate.Send2GS("CMD_FETCH_DAILY_TASK_BONUS", PackArgs("arg0", arg0, "selected_task", selectedTask));
            }
        }
    }
}
