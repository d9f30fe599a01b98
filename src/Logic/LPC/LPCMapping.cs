/*
 * Insertion-ordered mapping from int or string keys to LPC values: a dictionary answers lookups
 * while a parallel key list keeps the order that Keys, Values, saving and encoding follow.
 */
using System.Collections.Generic;

namespace Logic.LPC
{
    /// <summary>
    /// LPC映射，键为字符串或整数，按加入的先后保存；没有的键取出null
    /// </summary>
    public class LPCMapping
    {
        Dictionary<object, LPCValue> values = new Dictionary<object, LPCValue>();
        List<object> keys = new List<object>();

        public int Count { get { return keys.Count; } }

        public List<dynamic> Keys { get { return new List<dynamic>(keys); } }

        public List<LPCValue> Values
        {
            get
            {
                List<LPCValue> list = new List<LPCValue>();
                foreach (object k in keys) list.Add(values[k]);
                return list;
            }
        }

        public LPCValue this[object key]
        {
            get
            {
                LPCValue v;
                // A missing key reads as null rather than throwing; a boxed int 1 and the string
                // "1" are distinct keys.
                return values.TryGetValue(key, out v) ? v : null;
            }
            set
            {
                // Only a new key is appended, so overwriting an existing key keeps its first
                // position.
                if (!values.ContainsKey(key)) keys.Add(key);
                values[key] = value;
            }
        }

        public bool ContainsKey(object key) { return values.ContainsKey(key); }

        public void Add(object key, LPCValue v) { this[key] = v; }

        public void Remove(object key)
        {
            if (values.Remove(key)) keys.Remove(key);
        }
    }
}
