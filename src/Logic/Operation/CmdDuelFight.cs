/*
 * Sends CMD_DUEL_FIGHT through Communicate.Send2GS, packing arg0 under the key arg0.
 */
namespace Logic
{
    public static partial class Operation
    {
        public class CmdDuelFight
        {
            public static void Go(int arg0)
            {
                Communicate.Send2GS("CMD_DUEL_FIGHT", PackArgs("arg0", arg0));
            }
        }
    }
}
