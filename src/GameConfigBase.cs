/*
 * Base for config tables. A subclass supplies desc, from which ParseDesc builds column names and
 * types, and NewRow, which Load fills from the text asset named after the class minus its prefix.
 * Both run once, lazily, on first access to columns, types or Values. Lookups compare cell values
 * as strings through Key. They scan every row, or use a per-column dictionary built on first use
 * when enableCache is true.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Logic;

/// <summary>
/// 配置表基类：desc给出列的类型和名字，数据行取自 Resources/etc/config/表名.txt
/// （制表符分隔，首行为列名）
/// </summary>
public abstract class GameConfigBase : MonoBehaviour
{
    string[] mColumns;
    string[] mTypes;
    List<IRow> rows;
    Dictionary<string, Dictionary<string, IRow>> cache = new Dictionary<string, Dictionary<string, IRow>>();

    public abstract string desc { get; }

    public abstract IRow NewRow();

    public virtual bool enableCache { get { return false; } }

    /// <summary>
    /// GameConfig_gang_stall gives "gang_stall".
    /// </summary>
    public string tableName { get { return GetType().Name.Substring("GameConfig_".Length); } }

    public string[] columns { get { ParseDesc(); return mColumns; } }

    public string[] types { get { ParseDesc(); return mTypes; } }

    public List<IRow> Values { get { Load(); return rows; } }

    public int Count { get { return Values.Count; } }

    void ParseDesc()
    {
        if (mColumns != null) return;
        List<Dictionary<string, string>> d = GameConfigEditorTempData.GetDesc(desc);
        mColumns = new string[d.Count];
        mTypes = new string[d.Count];
        for (int i = 0; i < d.Count; i++)
        {
            mColumns[i] = d[i]["name"];
            mTypes[i] = d[i]["type"];
        }
    }

    void Load()
    {
        // rows is set before reading, so a missing asset leaves an empty table that is not loaded
        // again.
        if (rows != null) return;
        rows = new List<IRow>();
        TextAsset asset = Resources.Load("etc/config/" + tableName) as TextAsset;
        if (asset == null) return;
        // CR characters are dropped, so CRLF files split the same as LF ones.
        string[] lines = asset.text.Replace("\r", string.Empty).Split('\n');
        string[] header = lines[0].Split('\t');
        int[] index = new int[header.Length];
        for (int j = 0; j < header.Length; j++)
        {
            // Maps each trimmed header to its desc position, so file column order may differ from
            // desc. An unknown header throws FormatException.
            index[j] = Array.IndexOf(columns, header[j].Trim());
            if (index[j] < 0) throw new FormatException(tableName + ": no column " + header[j]);
        }
        for (int i = 1; i < lines.Length; i++)
        {
            if (lines[i].Trim().Length == 0) continue;
            string[] cells = lines[i].Split('\t');
            IRow row = NewRow();
            // Each column first gets a default, 0 for int and an empty string otherwise. Columns
            // absent from the file, and cells cut off at the end of a row, keep it.
            for (int c = 0; c < mColumns.Length; c++) row.Set(c, mTypes[c] == "int" ? (object)0 : string.Empty);
            for (int j = 0; j < header.Length && j < cells.Length; j++)
            {
                int c = index[j];
                string cell = cells[j];
                // Int cells are trimmed and parsed, a blank gives 0, and int.Parse throws
                // FormatException on anything else. String cells are kept untrimmed.
                row.Set(c, mTypes[c] == "int" ? (object)(cell.Trim().Length == 0 ? 0 : int.Parse(cell.Trim())) : cell);
            }
            rows.Add(row);
        }
    }

    /// <summary>
    /// null and an empty string give the same key, and 5 matches "5".
    /// </summary>
    static string Key(object v) { return v == null ? string.Empty : v.ToString(); }

    public IRow FindByKey(string column, object value)
    {
        if (enableCache)
        {
            Dictionary<string, IRow> byValue;
            if (!cache.TryGetValue(column, out byValue))
            {
                cache[column] = byValue = new Dictionary<string, IRow>();
                foreach (IRow row in Values)
                {
                    string k = Key(row.Query<object>(column));
                    // On duplicate values the first row in file order wins, the same row the scan
                    // below returns.
                    if (!byValue.ContainsKey(k)) byValue[k] = row;
                }
            }
            IRow found;
            return byValue.TryGetValue(Key(value), out found) ? found : null;
        }
        foreach (IRow row in Values)
            if (Key(row.Query<object>(column)) == Key(value)) return row;
        return null;
    }

    // 没有匹配的行时返回null
    public IRow[] FindAllByKey(string column, object value)
    {
        List<IRow> found = new List<IRow>();
        foreach (IRow row in Values)
            if (Key(row.Query<object>(column)) == Key(value)) found.Add(row);
        return found.Count == 0 ? null : found.ToArray();
    }
}
