/*
 * Sends CMD_GET_ESCORT_BONUS through Communicate.Send2GS, with the int i packed under the key "i".
 */
namespace Logic
{
    public static partial class Operation
    {
        public class CmdGetEscortBonus
        {
            public static void Go(int i)
            {
                Communicate.Send2GS("CMD_GET_ESCORT_BONUS", PackArgs("i", i));
            }
        }
    }
}
