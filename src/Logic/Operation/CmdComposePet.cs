namespace Logic
{
    public static partial class Operation
    {
        public class CmdComposePet
        {
            public static void Go(int arg0)
            {
                Communicate.Send2GS("CMD_COMPOSE_PET", PackArgs("arg0", arg0));
            }
        }
    }
}
