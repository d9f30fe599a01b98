/*
 * Sends CMD_MIRACLE through Communicate.Send2GS; miracleId, which may be of any type, goes under
 * the key miracle_id.
 */
namespace Logic
{
    public static partial class Operation
    {
        public class CmdActiviteMiracle
        {
            public static void Go(object miracleId)
            {
                Communicate.Send2GS("CMD_MIRACLE", PackArgs("miracle_id", miracleId));
            }
        }
    }
}
