/// <summary>
/// 在 time 秒内把物体从原大缩到 to 倍，放完 isEnd 为真（与 Enlarge 同样地播放）
/// </summary>
public class Reduce : Enlarge
{
    Reduce()
    {
        to = 0.8f;
    }
}
