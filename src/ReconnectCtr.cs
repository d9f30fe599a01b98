/// <summary>
/// 断线重连：normalDisconnect 表示这次断线是玩家自己退出（退出登录），不是意外断线
/// </summary>
public static class ReconnectCtr
{
    public static bool normalDisconnect;
}
