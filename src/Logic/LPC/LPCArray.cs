/*
 * Ordered list of LPC values wrapping a List<LPCValue>; LPCValue holds it as its array payload,
 * and the save, restore and binary codec classes walk it through Values or fill it with Add.
 */
using System.Collections;
using System.Collections.Generic;

namespace Logic.LPC
{
    /// <summary>
    /// LPC数组
    /// </summary>
    public class LPCArray : IEnumerable<LPCValue>
    {
        List<LPCValue> values = new List<LPCValue>();

        public List<LPCValue> Values { get { return values; } }

        public int Count { get { return values.Count; } }

        public LPCValue this[int index]
        {
            get { return values[index]; }
            set { values[index] = value; }
        }

        public void Add(LPCValue v) { values.Add(v); }

        public void Set(int index, LPCValue v) { values[index] = v; }

        public void Append(LPCArray other) { values.AddRange(other.values); }

        /// <summary>
        /// Uses LPCValue.Equals, so ints, floats and strings are found by value but arrays,
        /// mappings and buffers only by the same reference; returns -1 when absent.
        /// </summary>
        public int IndexOf(LPCValue v) { return values.IndexOf(v); }

        public void RemoveAt(int index) { values.RemoveAt(index); }

        public IEnumerator<LPCValue> GetEnumerator() { return values.GetEnumerator(); }

        IEnumerator IEnumerable.GetEnumerator() { return values.GetEnumerator(); }
    }
}
