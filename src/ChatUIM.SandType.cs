public partial class ChatUIM
{
    // 发言的方式：HideSand 是频道1，发言不受 canSay 的限制
    public enum SandType
    {
        HideSand = 1,
    }
}
