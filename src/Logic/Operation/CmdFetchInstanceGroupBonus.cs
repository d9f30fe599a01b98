/*
 * Sends CMD_FETCH_INSTANCE_GROUP_BONUS through Communicate.Send2GS, packing group and step, both
 * strings, under their own names.
 */
namespace Logic
{
    public static partial class Operation
    {
        public class CmdFetchInstanceGroupBonus
        {
            public static void Go(string group, string step)
            {
                Communicate.Send2GS("CMD_FETCH_INSTANCE_GROUP_BONUS", PackArgs("group", group, "step", step));
            }
        }
    }
}
