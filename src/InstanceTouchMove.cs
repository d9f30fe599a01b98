/// <summary>
/// 副本地图上的触摸移动：弹框挡在地图上时停止监听，关掉后再开始
/// </summary>
public static class InstanceTouchMove
{
    /// <summary>
    /// There is no count: after two StopListen calls, one StartListen resumes listening.
    /// </summary>
    public static bool listening = true;

    public static void StopListen()
    {
        listening = false;
    }

    public static void StartListen()
    {
        listening = true;
    }
}
