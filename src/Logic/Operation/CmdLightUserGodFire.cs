/*
 * Sends CMD_LIGHT_USER_GOD_FIRE through Communicate.Send2GS, passing PackArgs() with no key-value
 * pairs.
 */
namespace Logic
{
    public static partial class Operation
    {
        public class CmdLightUserGodFire
        {
            public static void Go()
            {
                Communicate.Send2GS("CMD_LIGHT_USER_GOD_FIRE", PackArgs());
            }
        }
    }
}
