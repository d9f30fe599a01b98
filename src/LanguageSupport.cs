/*
 * Reads the key=text lines for the current language once into a cache. It copies each value, by
 * reflection, into the public static field of L with the same name. Init switches the language and
 * reloads, and StringValue returns the key itself when no text exists.
 */
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using Logic;

/// <summary>
/// 多语言：读 Resources/etc/lang/语言.txt（每行 键=文本），填入字符串表L
/// </summary>
public static class LanguageSupport
{
    static string language = "zh_cn";
    static Dictionary<string, string> texts;

    public static void Init(string lang)
    {
        language = lang;
        texts = null;
        Apply();
    }

    // 把当前语言的文本填进L的各个字段
    public static void Apply()
    {
        if (texts == null)
        {
            texts = new Dictionary<string, string>();
            TextAsset asset = Resources.Load("etc/lang/" + language) as TextAsset;
            if (asset != null)
            {
                foreach (string line in asset.text.Split('\n'))
                {
                    int i = line.IndexOf('=');
                    // Splits at the first '=', so values may contain '='. Lines with no key are
                    // skipped, a trailing \r is dropped, and a literal \n becomes a newline.
                    if (i > 0) texts[line.Substring(0, i)] = line.Substring(i + 1).TrimEnd('\r').Replace("\\n", "\n");
                }
            }
        }
        foreach (KeyValuePair<string, string> kv in texts)
        {
            FieldInfo f = typeof(L).GetField(kv.Key, BindingFlags.Public | BindingFlags.Static);
            if (f != null) f.SetValue(null, kv.Value);
        }
    }

    public static string StringValue(LanguageKey key)
    {
        return StringValue(key.ToString());
    }

    public static string StringValue(string key)
    {
        string text;
        if (texts == null) Apply();
        return texts.TryGetValue(key, out text) ? text : key;
    }
}
