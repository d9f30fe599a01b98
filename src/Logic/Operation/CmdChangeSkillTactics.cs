/*
 * Sends CMD_CHANGE_SKILL_TACTICS through Communicate.Send2GS, packing rid and the LPCValue stac
 * under the keys rid and stac.
 */
using Logic.LPC;

namespace Logic
{
    public static partial class Operation
    {
        public class CmdChangeSkillTactics
        {
            public static void Go(string rid, LPCValue stac)
            {
                Communicate.Send2GS("CMD_CHANGE_SKILL_TACTICS", PackArgs("rid", rid, "stac", stac));
            }
        }
    }
}
