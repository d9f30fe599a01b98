namespace Logic
{
    public static partial class Operation
    {
        public class CmdApply
        {
            public static void Go(string itemOb, string ob)
            {
                Communicate.Send2GS("CMD_APPLY", PackArgs("item_ob", itemOb, "ob", ob));
            }
        }
    }
}
