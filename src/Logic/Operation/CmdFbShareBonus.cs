/*
 * Sends CMD_FB_SHARE_BONUS through Communicate.Send2GS, packing instanceName under the key
 * instance_name.
 */
namespace Logic
{
    public static partial class Operation
    {
        public class CmdFbShareBonus
        {
            public static void Go(string instanceName)
            {
                Communicate.Send2GS("CMD_FB_SHARE_BONUS", PackArgs("instance_name", instanceName));
            }
        }
    }
}
