/*
 * Sends CMD_GET_TASK_PET_BONUS through Communicate.Send2GS, packing arg0 and arg1 under keys
 * "arg0" and "arg1".
 */
namespace Logic
{
    public static partial class Operation
    {
        public class CmdGetTaskPetBonus
        {
            public static void Go(string arg0, int arg1)
            {
                Communicate.Send2GS("CMD_GET_TASK_PET_BONUS", PackArgs("arg0", arg0, "arg1", arg1));
            }
        }
    }
}
