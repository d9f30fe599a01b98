namespace Logic
{
    public static partial class Operation
    {
        public class CmdExtendLibrary
        {
            public static void Go(int floorIndex, string arg1)
            {
                Communicate.Send2GS("CMD_EXTEND_LIBRARY", PackArgs("floor_index", floorIndex, "arg1", arg1));
            }
        }
    }
}
