/*
 * Sends CMD_VISIT_ORACLE to the game server with an empty argument mapping.
 */
namespace Logic
{
    public static partial class Operation
    {
        public class CmdVisitOracle
        {
            public static void Go()
            {
                Communicate.Send2GS("CMD_VISIT_ORACLE", PackArgs());
            }
        }
    }
}
