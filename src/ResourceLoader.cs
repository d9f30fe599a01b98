/*
 * All three classes load synchronously from Resources and cast with as. A missing path or the
 * wrong type gives null and a warning. The non-generic and one-argument forms forward to the
 * two-argument form with DefaultParser.
 */
using UnityEngine;

/// <summary>
/// 同步载入资源，P为解析方式
/// </summary>
public static class ResourceLoader<T, P> where T : Object
{
    public static T RawObject(string path)
    {
        // Passing typeof(T) makes Resources pick an asset of that type when several share the
        // path.
        T ob = Resources.Load(path, typeof(T)) as T;
        if (ob == null) Debug.LogWarning("资源不存在：" + path);
        return ob;
    }
}

/// <summary>
/// 同步载入预制件
/// </summary>
public static class ResourceLoader
{
    public static GameObject RawObject(string path)
    {
        return ResourceLoader<GameObject, DefaultParser>.RawObject(path);
    }
}

/// <summary>
/// 同步载入资源，默认解析
/// </summary>
public static class ResourceLoader<T> where T : Object
{
    public static T RawObject(string path)
    {
        return ResourceLoader<T, DefaultParser>.RawObject(path);
    }
}
