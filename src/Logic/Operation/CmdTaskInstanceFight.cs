/*
 * Sends CMD_TASK_INSTANCE_FIGHT through Communicate.Send2GS, with dstRno packed under the key
 * "dst_rno".
 */
namespace Logic
{
    public static partial class Operation
    {
        public class CmdTaskInstanceFight
        {
            public static void Go(int dstRno)
            {
                Communicate.Send2GS("CMD_TASK_INSTANCE_FIGHT", PackArgs("dst_rno", dstRno));
            }
        }
    }
}
