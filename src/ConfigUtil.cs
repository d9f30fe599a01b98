/*
 * Loads configuration text from StreamingAssets, a URL or a local file, and parses it into INI
 * sections or CSV rows; it can also merge INI data and write it back. ReadFile feeds each Read*
 * helper, which passes the text to the matching Parse* method. Any read failure yields an empty
 * string, so callers get empty results rather than exceptions. INI data maps a section name to a
 * key-value map, and both levels ignore case. Keys outside any section sit under the empty-string
 * section, which SaveIniConfig writes first so that ParseWholeIni reads them back into the same
 * place.
 */
using System;
using System.IO;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Config util.
/// </summary>
/// 
public class ConfigUtil
{
    /// <summary>
    /// Gets the full file path.
    /// </summary>
    /// <returns>The full file path.</returns>
    /// <param name="file">File.</param>
    /// 获得StreamingAssets中文件的完整路径
    public static string GetStreamingAssetsPath(string file)
    {
        // In a web player the folder is taken beside the page's absolute URL, so the result is a
        // URL that ReadFile fetches over WWW; elsewhere Unity's streamingAssetsPath is used.
        string parentPath = Application.isWebPlayer ? Path.GetDirectoryName(Application.absoluteURL) + "/StreamingAssets" : Application.streamingAssetsPath;
        return Path.Combine(parentPath, file);
    }

    public static string ReadFile(string filePath)
    {
        // Any path containing a scheme separator is fetched through WWW, and the loop polls isDone
        // until the request finishes, holding the calling thread. A request error, like a missing
        // local file below, gives an empty string.
        if(filePath.Contains("://"))
        {
            WWW www = new WWW (filePath);
            while (!www.isDone) {}
            if(!string.IsNullOrEmpty(www.error))
                return string.Empty;
            return www.text;
        }

        if(File.Exists(filePath))
        {
            return File.ReadAllText(filePath);
        }

        return string.Empty;
    }

    /// <summary>
    /// Reads the whole ini.
    /// </summary>
    /// ini是一种配置文件，将其内容按节和键值解析后返回
    /// <returns>The whole ini.</returns>
    /// <param name="filePath">File path.</param>
    public static Dictionary<string, Dictionary<string, string>> ReadWholeIni(string filePath)
    {
        return ParseWholeIni(ReadFile(filePath));
    }

    /// <summary>
    /// Parses the whole ini.
    /// </summary>
    /// <returns>The whole ini.</returns>
    /// <param name="content">Content.</param>
    public static Dictionary<string, Dictionary<string, string>> ParseWholeIni(string content)
    {
        // Both levels use OrdinalIgnoreCase, so "[Common]" and "[common]" are one section and key
        // lookups ignore case.
        Dictionary<string, Dictionary<string, string>> config = new Dictionary<string, Dictionary<string, string>>(StringComparer.OrdinalIgnoreCase);
        string section = string.Empty;

        // Splitting only on '\n' leaves '\r' at the end of Windows-style lines; the Trim below
        // removes it.
        string[] lines = content.Split("\n".ToCharArray(), System.StringSplitOptions.RemoveEmptyEntries);

        foreach (string line in lines)
        {
            string tmp = line.Trim();
            if (string.IsNullOrEmpty(tmp) || tmp.StartsWith("#"))
            {
                continue;
            }

            // A header replaces any dictionary already stored under that section name, so keys
            // from an earlier block with the same name are dropped.
            if (tmp.StartsWith("[") && tmp.EndsWith("]"))
            {
                section = tmp.Substring(1, tmp.Length - 2);
                config[section] = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
                continue;
            }

            // Lines before any header go into the empty-string section, which is created even when
            // the line turns out to have no '='.
            if (!config.ContainsKey(section))
            {
                config[section] = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
            }

            // The split is at the first '=', so a value may itself contain '=': "url = a=b" gives
            // key "url" and value "a=b". Lines without '=' are skipped, and a repeated key keeps
            // its last value.
            int eqSepIdx = tmp.IndexOf("=");
            if (eqSepIdx < 0)
                continue;
            string key = tmp.Substring(0, eqSepIdx);
            string value = tmp.Substring(eqSepIdx + 1);
            config[section][key.Trim()] = value.Trim();
        }

        return config;
    }

    /// <summary>
    /// Reads the whole csv.
    /// </summary>
    /// <returns>The whole csv.</returns>
    /// <param name="file">File path.</param>
    public static List<List<string>> ReadWholeCsv(string file)
    {
        return ParseWholeCsv(ReadFile(file));
    }

    /// <summary>
    /// Reads the whole csv with title.
    /// </summary>
    /// <returns>The whole csv with title.</returns>
    /// <param name="file">File path.</param>
    public static List<Dictionary<string, string>> ReadWholeCsvWithTitle(string file)
    {
        return ParseWholeCsvWithTitle(ReadFile(file));
    }

    /// <summary>
    /// Parses the whole csv with title.
    /// </summary>
    /// <returns>The whole csv with title.</returns>
    /// <param name="content">Content.</param>
    public static List<Dictionary<string,string>> ParseWholeCsvWithTitle(string content)
    {
        List<Dictionary<string, string>> lines = new List<Dictionary<string, string>>();
        List<List<string>> rows = ParseWholeCsv(content);
        // With fewer than two rows there is no data row under the header, so an empty list is
        // returned.
        if(rows.Count < 2)
            return lines;

        List<string> titleLine = rows[0];
        for (int i = 1; i < rows.Count; i++)
        {
            Dictionary<string,string> columns = new Dictionary<string, string>();
            List<string> line = rows[i];

            // Cells follow the header row. A short data row gets null for each missing cell, cells
            // beyond the header count are dropped, and duplicate header titles make Add throw.
            for (int j = 0; j < titleLine.Count; j++)
            {
                if(line.Count <= j)
                    columns.Add(titleLine[j], null);
                else
                    columns.Add(titleLine[j], line[j]);
            }

            lines.Add(columns);
        }

        return lines;
    }


    /// <summary>
    /// Parses the whole csv.
    /// </summary>
    /// <returns>The whole csv.</returns>
    /// <param name="content">Content.</param>
    public static List<List<string>> ParseWholeCsv(string content)
    {
        List<List<string>> lines = new List<List<string>>();
        // Each line is trimmed before parsing, so a line holding only whitespace still gives a row
        // with one empty cell.
        string[] rows = content.Split("\n".ToCharArray(), System.StringSplitOptions.RemoveEmptyEntries);

        foreach (string row in rows)
        {
            string tmp = row.Trim();
            if (tmp.StartsWith("#"))
            {
                continue;
            }

            List<string> columns = new List<string>();

            System.Text.StringBuilder sb = new System.Text.StringBuilder();

            // Quoted mode keeps commas literal and turns doubled quotes into one quote. Tracing
            // a,"b,""c""" gives the cells a and b,"c": the first quote enters quoted mode, the
            // inner comma is kept, each doubled quote emits one quote, and the last quote leaves
            // quoted mode.
            bool isQuote = false;
            for (int i = 0; i < tmp.Length; i++)
            {
                if (!isQuote && tmp[i] == '\"')
                {
                    isQuote = !isQuote;
                    continue;
                }

                // Inside quotes, a quote not followed by another quote ends the quoted part and is
                // not copied.
                if(isQuote && tmp[i] == '\"')
                {
                    if(i + 1 >= tmp.Length || tmp[i+1] != '\"')
                    {
                        isQuote = !isQuote;
                        continue;
                    }
                }

                // This is reached only for a doubled quote inside quotes; advancing i skips the
                // second quote.
                if (isQuote && tmp[i] == '\"' && i + 1 < tmp.Length && tmp[i + 1] == '\"')
                {
                    sb.Append('\"');
                    ++i;
                    continue;
                }

                if (!isQuote && tmp[i] == ',')
                {
                    columns.Add(sb.ToString());
                    sb = new System.Text.StringBuilder();
                    continue;
                }

                sb.Append(tmp[i]);

            }

            // The last cell is added after the loop, so every row has at least one cell, and a
            // trailing comma gives a final empty cell.
            columns.Add(sb.ToString().Trim());
            lines.Add(columns);
        }

        return lines;
    }

    /// <summary>
    /// Combines the config.
    /// </summary>
    /// <returns>The config.</returns>
    /// <param name="src">Source.</param>
    /// <param name="add">Add.</param>
    public static Dictionary<string, Dictionary<string,string>> CombineConfig(Dictionary<string,Dictionary<string,string>> src, Dictionary<string,Dictionary<string,string>> add)
    {
        // The outer copy uses the default comparer, so section lookup on the result is
        // case-sensitive even when src came from ParseWholeIni.
        Dictionary<string, Dictionary<string,string>> ret = new Dictionary<string, Dictionary<string, string>>(src);
        foreach(string key in add.Keys)
        {
            // Sections found only in add are inserted as the same dictionary objects. For a
            // section in both, add's keys overwrite the entries of d1, which is the inner
            // dictionary object also held by src.
            if(!ret.ContainsKey(key))
                ret.Add(key, add[key]);
            else
            {
                Dictionary<string,string> d1 = ret[key];
                Dictionary<string,string> d2 = add[key];
                foreach(string s in d2.Keys)
                {
                    d1[s] = d2[s];
                }
                ret[key] = d1;
            }
        }
        return ret;
    }

    /// <summary>
    /// Saves the ini config.
    /// </summary>
    /// <param name="file">File.</param>
    /// <param name="cfg">Config.</param>
    public static void SaveIniConfig(string file, Dictionary<string, Dictionary<string,string>> cfg)
    {
        // The file is deleted first, so OpenOrCreate starts from an empty file and no old bytes
        // remain past the new end.
        if (File.Exists(file))
            File.Delete(file);

        using(StreamWriter writer  = new StreamWriter(File.Open(file, FileMode.OpenOrCreate), System.Text.Encoding.UTF8))
        {
            writer.NewLine = "\n";

            // Keys in the empty-string section are written before any header, because
            // ParseWholeIni assigns lines that precede the first header to that section.
            if(cfg.ContainsKey(string.Empty))
            {
                foreach(string key in cfg[string.Empty].Keys)
                {
                    writer.WriteLine("{0}={1}", key, cfg[string.Empty][key]);
                }
            }

            foreach(string section in cfg.Keys)
            {
                if (string.IsNullOrEmpty(section))
                    continue;
                writer.WriteLine("[{0}]", section);
                foreach(string key in cfg[section].Keys)
                {
                    writer.WriteLine("{0}={1}", key, cfg[section][key]);
                }
            }

            writer.Flush();

        }
    }


}
