/*
 * Sends CMD_INIT_PET through Communicate.Send2GS, packing iD under "id" and onlyAttrib under
 * "only_attrib".
 */
namespace Logic
{
    public static partial class Operation
    {
        public class CmdInitPet
        {
            public static void Go(int iD, int onlyAttrib)
            {
                Communicate.Send2GS("CMD_INIT_PET", PackArgs("id", iD, "only_attrib", onlyAttrib));
            }
        }
    }
}
