/*
 * Copies every row of the new_char table into a dictionary from column name to value, keyed by the
 * row's style. Each row gets a fresh inner dictionary; when rows share a style, the last one read
 * is kept.
 */
using System.Collections.Generic;

/// <summary>
/// 新建角色：new_char 表里各职业（style）的模型、性别、说明和技能
/// </summary>
public static class UserM
{
    public static Dictionary<int, Dictionary<string, object>> GetNewUserConfig()
    {
        Dictionary<int, Dictionary<string, object>> ret = new Dictionary<int, Dictionary<string, object>>();
        foreach (IRow row in GameConfig_new_char.instance.Values)
        {
            Dictionary<string, object> d = new Dictionary<string, object>();
            foreach (string column in GameConfig_new_char.instance.columns)
                d[column] = row.Query<object>(column);
            ret[row.Query<int>("style")] = d;
        }
        return ret;
    }
}
