/*
 * Sends CMD_ARENA_CHALLENGE through Communicate.Send2GS, with rid as the only packed argument.
 */
namespace Logic
{
    public static partial class Operation
    {
        public class CmdArenaChallenge
        {
            public static void Go(string rid)
            {
                Communicate.Send2GS("CMD_ARENA_CHALLENGE", PackArgs("rid", rid));
            }
        }
    }
}
