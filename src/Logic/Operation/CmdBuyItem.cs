namespace Logic
{
    public static partial class Operation
    {
        public class CmdBuyItem
        {
            public static void Go(int getRefreshTime, string typeValue, int index)
            {
                Communicate.Send2GS("CMD_BUY_ITEM", PackArgs("get_refresh_time", getRefreshTime, "type_value", typeValue, "index", index));
            }
        }
    }
}
