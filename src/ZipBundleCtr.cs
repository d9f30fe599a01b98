/// <summary>
/// 资源包缓存：资源都直接从 Resources 载入，没有下载解压的包，清除缓存无事可做
/// </summary>
public static class ZipBundleCtr
{
    public static void ClearCache()
    {
    }
}
