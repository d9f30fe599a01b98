/*
 * A column-to-value map where a later Add for the same column overwrites the earlier value.
 */
using System.Collections.Generic;

/// <summary>
/// 一行数据：列名 → 值
/// </summary>
public class SQLiteRow
{
    Dictionary<string, object> values = new Dictionary<string, object>();

    public void Add(string column, object value)
    {
        values[column] = value;
    }

    public T Query<T>(string column)
    {
        object v;
        // A missing column or a type mismatch gives default(T): a boxed int read as long returns
        // 0, not the number.
        return values.TryGetValue(column, out v) && v is T ? (T)v : default(T);
    }
}
