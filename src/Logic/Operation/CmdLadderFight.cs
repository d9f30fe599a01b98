/*
 * Sends CMD_LADDER_FIGHT through Communicate.Send2GS, with the rid string packed under "rid".
 */
namespace Logic
{
    public static partial class Operation
    {
        public class CmdLadderFight
        {
            public static void Go(string rid)
            {
                Communicate.Send2GS("CMD_LADDER_FIGHT", PackArgs("rid", rid));
            }
        }
    }
}
