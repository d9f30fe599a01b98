/*
 * Sends CMD_UPGRADE_REPUTATION_LEVEL through Communicate.Send2GS, passing PackArgs() with no
 * key-value pairs.
 */
namespace Logic
{
    public static partial class Operation
    {
        public class CmdUpgradeReputationLevel
        {
            public static void Go()
            {
                Communicate.Send2GS("CMD_UPGRADE_REPUTATION_LEVEL", PackArgs());
            }
        }
    }
}
