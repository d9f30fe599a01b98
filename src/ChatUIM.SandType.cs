public partial class ChatUIM
{
    // 发言的方式：ShowSand 显示在聊天里，HideSand 不显示
    public enum SandType
    {
        ShowSand,
        HideSand,
    }
}
