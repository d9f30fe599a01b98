/*
 * Tagged union for LPC data: the type field selects which of the int, float or reference slot is
 * meaningful. The As- setters change the type through Set and the getters verify it through Check,
 * throwing InvalidCastException on a mismatch except for the numeric conversions and int-to-text.
 * Equals and GetHashCode give scalars value semantics, which LPCArray.IndexOf relies on, and
 * ToString yields the LPCSaveString text.
 */
using System;

namespace Logic.LPC
{
    /// <summary>
    /// LPC值：整数、浮点、字符串、缓冲区、数组、映射或未定义
    /// </summary>
    public class LPCValue
    {
        public enum ValueType { UNDEFINED, INT, FLOAT, STRING, BUFFER, ARRAY, MAPPING }

        ValueType type = ValueType.UNDEFINED;
        int intValue;
        float floatValue;
        object refValue;

        public bool IsUndefined { get { return type == ValueType.UNDEFINED; } }
        public bool IsInt { get { return type == ValueType.INT; } }
        public bool IsFloat { get { return type == ValueType.FLOAT; } }
        public bool IsString { get { return type == ValueType.STRING; } }
        public bool IsBuffer { get { return type == ValueType.BUFFER; } }
        public bool IsArray { get { return type == ValueType.ARRAY; } }
        public bool IsMapping { get { return type == ValueType.MAPPING; } }

        public int AsInt
        {
            get
            {
                // A float read as int is truncated toward zero, so 1.9 gives 1 and -1.9 gives -1.
                if (type == ValueType.FLOAT) return (int)floatValue;
                Check(ValueType.INT);
                return intValue;
            }
            // Set clears the reference slot and switches the type before the int is stored; an
            // older floatValue may remain but is ignored while the type is INT.
            set { Set(ValueType.INT, null); intValue = value; }
        }

        public float AsFloat
        {
            get
            {
                if (type == ValueType.INT) return intValue;
                Check(ValueType.FLOAT);
                return floatValue;
            }
            set { Set(ValueType.FLOAT, null); floatValue = value; }
        }

        public string AsString
        {
            get
            {
                // 整数按其文字取出（掠夺对手的碎片序号既按整数也按文字读）
                if (type == ValueType.INT) return intValue.ToString();
                Check(ValueType.STRING);
                return (string)refValue;
            }
            set { Set(ValueType.STRING, value); }
        }

        public byte[] AsBuffer
        {
            get { Check(ValueType.BUFFER); return (byte[])refValue; }
            set { Set(ValueType.BUFFER, value); }
        }

        public LPCArray AsArray
        {
            get { Check(ValueType.ARRAY); return (LPCArray)refValue; }
            set { Set(ValueType.ARRAY, value); }
        }

        public LPCMapping AsMapping
        {
            get { Check(ValueType.MAPPING); return (LPCMapping)refValue; }
            set { Set(ValueType.MAPPING, value); }
        }

        void Set(ValueType t, object v)
        {
            type = t;
            refValue = v;
        }

        void Check(ValueType t)
        {
            if (type != t) throw new InvalidCastException("LPCValue is " + type + ", not " + t);
        }

        // 整数、浮点、字符串按值比较，数组和映射按引用
        public override bool Equals(object obj)
        {
            LPCValue v = obj as LPCValue;
            if (v == null) return false;
            if (ReferenceEquals(this, v)) return true;
            // Different types never compare equal, so INT 1 and FLOAT 1.0 differ.
            if (type != v.type) return false;
            switch (type)
            {
                case ValueType.UNDEFINED: return true;
                case ValueType.INT: return intValue == v.intValue;
                case ValueType.FLOAT: return floatValue == v.floatValue;
                case ValueType.STRING: return (string)refValue == (string)v.refValue;
                // Buffers, arrays and mappings reach here only as different objects, so they
                // compare by reference.
                default: return false;
            }
        }

        /// <summary>
        /// Equal scalars hash alike; ints hash to their own value, so Create(7) hashes to 7.
        /// </summary>
        public override int GetHashCode()
        {
            switch (type)
            {
                case ValueType.INT: return intValue;
                case ValueType.FLOAT: return floatValue.GetHashCode();
                case ValueType.STRING: return refValue == null ? 0 : refValue.GetHashCode();
                case ValueType.UNDEFINED: return -1;
                default: return base.GetHashCode();
            }
        }

        public override string ToString() { return LPCSaveString.SaveToString(this); }
    }
}
