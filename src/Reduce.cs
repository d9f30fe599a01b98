/// <summary>
/// 在 time 秒内把物体从原大缩到 to 倍，放完 isEnd 为真（与 Enlarge 同样地播放）；
/// 一个物体上有几个时以 flag 区分，Stop 停在当时的大小
/// </summary>
public class Reduce : Enlarge
{
    public string flag = string.Empty;

    Reduce()
    {
        to = 0.8f;
    }

    // restart：正在放时也从头再放
    public void Play(bool restart)
    {
        if (restart || isEnd)
            Play();
    }

    public void Stop()
    {
        isEnd = true;
    }
}
