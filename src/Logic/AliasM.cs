/*
 * Maps names to integer constants read from a resource file of name=value lines, so logic can look
 * up configurable numbers by name. The file is loaded on the first lookup.
 */
using System.Collections.Generic;

namespace Logic
{
    /// <summary>
    /// 常量的别名：Resources/etc/game/alias 每行 名字=值
    /// </summary>
    public static class AliasM
    {
        static Dictionary<string, string> alias;

        public static int GetInt(string name)
        {
            // Lines with no '=' or with '=' first are skipped. A name that appears twice keeps its
            // last value. Later changes to the resource are not seen.
            if (alias == null)
            {
                alias = new Dictionary<string, string>();
                foreach (string line in FileUtil2.ReadResourceLines("etc/game/alias"))
                {
                    int i = line.IndexOf('=');
                    if (i > 0)
                        alias[line.Substring(0, i).Trim()] = line.Substring(i + 1).Trim();
                }
            }
            string v;
            // An unknown name and an unparsable value both give 0. For example, "X=abc" gives 0.
            return alias.TryGetValue(name, out v) ? GameUtil.atoi(v) : 0;
        }
    }
}
