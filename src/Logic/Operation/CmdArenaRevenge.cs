/*
 * Sends CMD_ARENA_REVENGE through Communicate.Send2GS, packing playerName under the key
 * player_name.
 */
namespace Logic
{
    public static partial class Operation
    {
        public class CmdArenaRevenge
        {
            public static void Go(string playerName)
            {
                Communicate.Send2GS("CMD_ARENA_REVENGE", PackArgs("player_name", playerName));
            }
        }
    }
}
