using System;
using System.Collections.Generic;
using System.Collections;
using System.Reflection;
using System.Text;
using System.Security.Cryptography;
using UnityEngine;

public static class Toolkit
{
    /// <summary>
    /// Makes the UUID.
    /// </summary>
    /// <returns>The UUID.</returns>
    public static string MakeUUID()
    {
        // This yields 32 hex characters.
        return Guid.NewGuid().ToString().Replace("-", string.Empty);
    }

    /// <summary>
    /// Makes the timestamp.
    /// </summary>
    /// <returns>The timestamp.</returns>
    public static long MakeTimestamp()
    {
        // The value is in 100-nanosecond ticks of local time, not Unix seconds or milliseconds.
        return DateTime.Now.Ticks;
    }

    /// <summary>
    /// Gets the device ID.
    /// </summary>
    /// <value>The device ID.</value>
    public static string DeviceID
    {
        get
        {
            return SystemInfo.deviceUniqueIdentifier;
        }
    }

    /// <summary>
    /// 为空返回true，非空返回false
    /// 判断ICollection容器是否为空
    /// </summary>
    /// <returns><c>true</c>, if d empty, <c>false</c> otherwise.</returns>
    /// <param name="l">L.</param>
    public static bool IsNullOrEmpty(ICollection l)
    {
        return null == l || 0 == l.Count;
    }


    /// <summary>
    /// Range the specified min, max and v.
    /// </summary>
    /// <param name="min">Minimum.</param>
    /// <param name="max">Max.</param>
    /// <param name="v">The value.</param>
    /// <typeparam name="T">The 1st type parameter.</typeparam>
    public static T Range<T>(T min, T max, T v) where T:IComparable
    {
        // Example: Range(0, 10, 15) returns 10, and Range(0, 10, -3) returns 0.
        return (v.CompareTo(min) < 0) ? min : ( (v.CompareTo(max) > 0)? max: v );
    }

    public static long CalcHash(string str)
    {
        long hash = 0;
        foreach (char c in str)
        {
            // The sum ignores character order: "ab" and "ba" both give (97 + 98) * 37 = 7215.
            hash += c *37;
        }
        return hash;
    }

    public static string md5(string content)
    {
        MD5 md5 = new MD5CryptoServiceProvider();
        byte[] bytes = md5.ComputeHash(UTF8Encoding.UTF8.GetBytes(content));
        md5.Clear();

        string res = string.Empty;
        for(int i = 0; i < bytes.Length; i++)
        {

            // "x" drops the leading zero, so each byte is padded to 2 characters. Byte 0x0A gives
            // "0a", for 32 characters in total.
            res += bytes[i].ToString("x").PadLeft(2, '0');
        }

        return res;
    }

    public static string SHA256(string str)
    {
        byte[] SHA256Data = System.Text.Encoding.UTF8.GetBytes(str);
        SHA256 Sha256 = System.Security.Cryptography.SHA256.Create();
        byte[] Result = Sha256.ComputeHash(SHA256Data);
        Sha256.Clear();

        string res = string.Empty;
        for(int i = 0; i < Result.Length; i++)
        {
            // The same padding gives a 64-character digest.
            res += Result[i].ToString("x").PadLeft(2, '0');
        }
        return res;
    }

    /// <summary>
    /// Finds the type.
    /// </summary>
    /// <returns>The type.</returns>
    /// <param name="clsName">Cls name.</param>
    public static Type FindType(string clsName)
    {
        Type t = null;
        Assembly[] asmblyArr = AppDomain.CurrentDomain.GetAssemblies();
        foreach (Assembly asmbly in asmblyArr)
        {
            // The name must include its namespace. The first assembly in load order that defines
            // it wins, and null is returned rather than thrown.
            t = asmbly.GetType(clsName, false);
            if (t != null)
                return t;
        }
        return null;
    }

    /// <summary>
    /// Gets the types.
    /// </summary>
    /// <returns>The types.</returns>
    /// <param name="assembly">Assembly.</param>
    /// <param name="inherit">Inherit.</param>
    public static Type[] GetTypes(this Assembly assembly, Type inherit)
    {
        Type[] allTypes = assembly.GetExportedTypes();
        List<Type> types = new List<Type>();
        for (int i = 0; i < allTypes.Length; i ++)
        {

            Type t = allTypes[i];
            // Interfaces count as abstract, so only concrete public types are returned.
            if (t.IsAbstract)
                continue;
            if (!inherit.IsAssignableFrom(t))
                continue;
            types.Add(t);
        }
        return types.ToArray();
    }


    /// <summary>
    /// Gets the value.
    /// </summary>
    /// <returns>The value.</returns>
    /// <param name="dic">Dic.</param>
    /// <param name="key">Key.</param>
    /// <param name="defValue">Def value.</param>
    /// <typeparam name="K">The 1st type parameter.</typeparam>
    /// <typeparam name="V">The 2nd type parameter.</typeparam>
    public static V GetValue<K, V>(this IDictionary<K, V> dic, K key, V defValue)
    {
        // Key matching follows the dictionary's own comparer.
        if (dic.ContainsKey(key))
            return dic[key];
        return defValue;
    }


    /// <summary>
    /// Attackeds the component.
    /// </summary>
    /// <returns>The component.</returns>
    /// <param name="go">Go.</param>
    /// <typeparam name="T">The 1st type parameter.</typeparam>
    public static T AttackedComponent<T>(this GameObject go) where T : MonoBehaviour
    {
        T c = go.GetComponent<T>();
        // An existing component is reused, so calling this repeatedly never adds duplicates.
        if(c == null)
        {
            c = go.AddComponent<T>();
        }
        return c;
    }

}
