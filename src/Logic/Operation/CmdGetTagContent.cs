/*
 * Sends CMD_GET_TAG_CONTENT through Communicate.Send2GS, with the url string packed under the key
 * "url".
 */
namespace Logic
{
    public static partial class Operation
    {
        public class CmdGetTagContent
        {
            public static void Go(string url)
            {
                Communicate.Send2GS("CMD_GET_TAG_CONTENT", PackArgs("url", url));
            }
        }
    }
}
