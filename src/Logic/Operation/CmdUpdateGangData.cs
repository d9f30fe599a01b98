/*
 * Sends CMD_UPDATE_GANG_DATA through Communicate.Send2GS, with the content string packed under the
 * key "content".
 */
namespace Logic
{
    public static partial class Operation
    {
        public class CmdUpdateGangData
        {
            public static void Go(string content)
            {
                Communicate.Send2GS("CMD_UPDATE_GANG_DATA", PackArgs("content", content));
            }
        }
    }
}
