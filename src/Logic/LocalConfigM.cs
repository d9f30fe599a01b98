/*
 * Looks up a setting by rereading config.txt on every call; the first line whose trimmed text
 * before its first '=' equals key wins, so "host = a=b" gives "a=b", and no match gives an empty
 * string.
 */
namespace Logic
{
    /// <summary>
    /// 本地设置：StreamingAssets/config.txt 里的 键=值
    /// </summary>
    public static class LocalConfigM
    {
        public static string GetConfigValue(string key)
        {
            foreach (string line in FileUtil2.ReadLines(FileUtil2.StreamingAssetsPath + "/config.txt"))
            {
                int i = line.IndexOf('=');
                if (i > 0 && line.Substring(0, i).Trim() == key)
                    return line.Substring(i + 1).Trim();
            }
            return string.Empty;
        }
    }
}
