using System;

namespace Logic
{
    /// <summary>
    /// 常用函数
    /// </summary>
    public static class GameUtil
    {
        // 按分隔符拆开，丢掉空段
        public static string[] Explode(string s, string sep)
        {
            return s.Split(new string[] { sep }, StringSplitOptions.RemoveEmptyEntries);
        }
    }
}
