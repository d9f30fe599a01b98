/*
 * Sends CMD_RELATION_RE_NAME through Communicate.Send2GS, with the sname string packed under
 * "sname".
 */
namespace Logic
{
    public static partial class Operation
    {
        public class CmdRelationReName
        {
            public static void Go(string sname)
            {
                Communicate.Send2GS("CMD_RELATION_RE_NAME", PackArgs("sname", sname));
            }
        }
    }
}
