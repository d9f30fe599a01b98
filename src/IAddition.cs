/*
 * Base class for add-on components. It forwards coroutine starts and native calls to delegates
 * that the owner assigns, and sends Unity messages to the object named by TelveNo.NAME. Its static
 * helpers use LitJson to convert flat JSON objects to and from string dictionaries, and read a
 * key=value file that has no sections.
 */
using System;
using System.IO;
using LitJson;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 附加组件的基础类，提供协程、native调用和消息发送的接口
/// </summary>
public class IAddition
{
    //挂起回调函数
    public delegate UnityEngine.Coroutine CoroutineHandle(IEnumerator itr);

    public delegate void NativeCallHandle(string method, string args);

    public CoroutineHandle coroutineHandle { get; set; }

    public NativeCallHandle nativeCallHandle { get; set; }

    /// <summary>
    /// Starts the coroutine.
    /// </summary>
    /// <param name="itr">Itr.</param>
    /// 挂起回调函数的启动接口
    public void StartCoroutine(IEnumerator itr)
    {
        // With no handler assigned, the call is dropped silently, so coroutineHandle must be set
        // before coroutines are started.
        if (coroutineHandle != null)
            coroutineHandle(itr);
    }

    /// <summary>
    /// Natives the call.
    /// </summary>
    /// <param name="method">Method.</param>
    /// <param name="args">Arguments.</param>
    /// 调用native层接口
    public void NativeCall(string method, string args)
    {
        if (nativeCallHandle != null)
            nativeCallHandle(method, args);
    }

    /// <summary>
    /// Sends the message.
    /// </summary>
    /// <param name="method">Method.</param>
    /// <param name="args">Arguments.</param>
    /// 发送消息，调到TelveNo这个类去了
    public void SendMessage(string method, object args)
    {
        // GameObject.Find returns only active objects; if no object named TelveNo.NAME is found,
        // the message is not sent.
        GameObject core = GameObject.Find(TelveNo.NAME);

        if(core != null)
            core.SendMessage(method, args);
    }

    /// <summary>
    /// Toes the dictoryary.
    /// </summary>
    /// <returns>The dictoryary.</returns>
    /// <param name="jsonStr">Json string.</param>
    public static Dictionary<string,string> ToDictoryary (string jsonStr )
    {
        JsonReader reader = new JsonReader (jsonStr);
        JsonData jd = JsonMapper.ToObject ( reader );


        Dictionary<string,string> dic = new Dictionary<string,string>(StringComparer.OrdinalIgnoreCase);
        // Only a JSON object yields entries; an array or scalar gives an empty dictionary. Each
        // value is stored as the ToString() text of its JsonData, and keys that differ only in
        // case make Add throw because the comparer ignores case.
        if ( !jd.IsObject )	return dic;
        IDictionary j = jd as IDictionary;

        foreach ( string key in j.Keys )
        {
            dic.Add ( key, j[key].ToString() );
        }

        return dic;
    }

    /// <summary>
    /// Toes the json.
    /// </summary>
    /// <returns>The json.</returns>
    /// <param name="dic">Dic.</param>
    /// json对象的转换方式
    public static string ToJson ( IDictionary<string,string> dic )
    {
        JsonData jd = new JsonData ();
        jd.SetJsonType (JsonType.Object );
        IDictionary j = jd as IDictionary;

        if ( dic == null )
            return jd.ToString ();

        foreach ( string key in dic.Keys )
        {
            // Each value is wrapped in its own JsonData, so it is written as a JSON string.
            JsonData item = new JsonData(dic[key]);
            j.Add ( key, item );
        }

        return jd.ToJson ();
    }

    /// <summary>
    /// Reads the normal config.
    /// </summary>
    /// <returns>The normal config.</returns>
    /// <param name="file">File.</param>
    public static Dictionary<string, string> ReadNormalConfig(string file)
    {
        Dictionary<string, string> cfg = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);

        // A missing file gives an empty dictionary.
        if (!File.Exists(file))
            return cfg;

        string[] lines = File.ReadAllLines(file);
        foreach(string line in lines)
        {
            string tmp = line.Trim();
            if(string.IsNullOrEmpty(tmp) || tmp.StartsWith("#"))
                continue;

            // Each line splits at its first '='. A line without '=' becomes a key with an empty
            // value, so "debug" gives debug="" and "a = b=c" gives a="b=c". A repeated key,
            // compared without case, makes Add throw.
            int eqSepIdx = tmp.IndexOf("=");
            if (eqSepIdx < 0)
            {
                cfg.Add(tmp.Trim(), string.Empty);
                continue;
            }

            if (eqSepIdx == (tmp.Length - 1))
                cfg.Add(tmp.Substring(0, eqSepIdx).Trim(), string.Empty);
            else
                cfg.Add(tmp.Substring(0, eqSepIdx).Trim(), tmp.Substring(eqSepIdx + 1).Trim());
        }

        return cfg;
    }

}
