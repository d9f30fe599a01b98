/*
 * Sends CMD_SAY through Communicate.Send2GS, packing sendType under "send_type" and text under
 * "text".
 */
namespace Logic
{
    public static partial class Operation
    {
        public class CmdSay
        {
            public static void Go(int sendType, string text)
            {
                Communicate.Send2GS("CMD_SAY", PackArgs("send_type", sendType, "text", text));
            }
        }
    }
}
