/*
 * Caches assets from Resources/builtin that are listed in names. Init clears and reloads them, and
 * Get returns null for a name that is not cached, including before Init.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 包内自带的资源（Resources/builtin 下），启动时载入，之后按名字取
/// </summary>
public static class BuiltinResourceM
{
    static readonly string[] names = { "temp_model" };
    static Dictionary<string, Object> cache = new Dictionary<string, Object>();

    public static void Init()
    {
        cache.Clear();
        foreach (string name in names)
            cache[name] = Resources.Load("builtin/" + name);
    }

    public static Object Get(string name)
    {
        Object ob;
        return cache.TryGetValue(name, out ob) ? ob : null;
    }
}
