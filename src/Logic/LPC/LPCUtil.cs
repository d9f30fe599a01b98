/*
 * Big-endian buffer helpers plus a tagged binary codec for LPC values. The _GET_ readers advance
 * the caller's offset past what they read, while the _PAD_ writers leave offset alone and return
 * the byte count written for the caller to add. Encode appends a one-byte type tag (0 undefined, 1
 * int, 2 float, 3 string, 4 buffer, 5 array, 6 mapping) and its payload to a list; Decode reads
 * the same layout back recursively from a byte array.
 */
using System.Collections.Generic;
using System.Text;

namespace Logic.LPC
{
    /// <summary>
    /// 缓冲区读写：整数按网络字节序（高位在前），字符串为UTF8
    /// </summary>
    public static class LPCUtil
    {
        public static int _GET_32(byte[] buffer, ref int offset)
        {
            // Bytes are promoted to int before shifting, so a leading byte of 0xFF yields a
            // negative result and negative ints round-trip.
            int v = (buffer[offset] << 24) | (buffer[offset + 1] << 16) | (buffer[offset + 2] << 8) | buffer[offset + 3];
            offset += 4;
            return v;
        }

        public static int _GET_16(byte[] buffer, ref int offset)
        {
            // Returns 0 to 65535; no sign is restored for 16-bit values.
            int v = (buffer[offset] << 8) | buffer[offset + 1];
            offset += 2;
            return v;
        }

        public static string _GET_STR(byte[] buffer, ref int offset, int len)
        {
            string s = Encoding.UTF8.GetString(buffer, offset, len);
            offset += len;
            return s;
        }

        public static int _PAD_32(int v, byte[] buffer, int offset)
        {
            buffer[offset] = (byte)(v >> 24);
            buffer[offset + 1] = (byte)(v >> 16);
            buffer[offset + 2] = (byte)(v >> 8);
            buffer[offset + 3] = (byte)v;
            return 4;
        }

        public static int _PAD_16(int v, byte[] buffer, int offset)
        {
            buffer[offset] = (byte)(v >> 8);
            buffer[offset + 1] = (byte)v;
            return 2;
        }

        // 16位长度加字符串
        public static int _PAD_LEN_STRING2(string s, byte[] buffer, int offset)
        {
            // A null string is written as an empty one; the return value is the 2-byte prefix plus
            // the UTF-8 byte count.
            byte[] bytes = Encoding.UTF8.GetBytes(s ?? string.Empty);
            _PAD_16(bytes.Length, buffer, offset);
            bytes.CopyTo(buffer, offset + 2);
            return 2 + bytes.Length;
        }

        // 值的二进制形式：类型一个字节，再是数据；数组和映射先写个数
        public static void Encode(LPCValue v, List<byte> o)
        {
            byte[] b;
            if (v == null || v.IsUndefined) { o.Add(0); return; }
            if (v.IsInt) { o.Add(1); Int(v.AsInt, o); return; }
            // Floats travel as their IEEE bit pattern through the int writer, so Decode recovers
            // the exact value.
            if (v.IsFloat) { o.Add(2); Int(System.BitConverter.SingleToInt32Bits(v.AsFloat), o); return; }
            if (v.IsString || v.IsBuffer)
            {
                o.Add((byte)(v.IsString ? 3 : 4));
                b = v.IsString ? Encoding.UTF8.GetBytes(v.AsString) : v.AsBuffer;
                // Strings are measured in UTF-8 bytes, not characters, which is the length
                // Decode's _GET_STR call expects.
                Int(b.Length, o);
                o.AddRange(b);
                return;
            }
            if (v.IsArray)
            {
                o.Add(5);
                Int(v.AsArray.Count, o);
                // Example: an array holding the string "a" encodes as 5, 0 0 0 1, 3, 0 0 0 1,
                // 0x61.
                foreach (LPCValue e in v.AsArray.Values) Encode(e, o);
                return;
            }
            o.Add(6);
            Int(v.AsMapping.Count, o);
            foreach (object k in v.AsMapping.Keys)
            {
                // Keys are rewrapped as values so each carries its own int or string tag.
                Encode(k is int ? LPCValueFactory.Create((int)k) : LPCValueFactory.Create((string)k), o);
                Encode(v.AsMapping[k], o);
            }
        }

        static void Int(int v, List<byte> o)
        {
            o.Add((byte)(v >> 24));
            o.Add((byte)(v >> 16));
            o.Add((byte)(v >> 8));
            o.Add((byte)v);
        }

        public static LPCValue Decode(byte[] buffer, ref int offset)
        {
            byte type = buffer[offset++];
            int n;
            switch (type)
            {
                // Tag 0 yields a new undefined value, so a null encoded by Encode comes back as
                // undefined, not null.
                case 0: return LPCValueFactory.Create();
                case 1: return LPCValueFactory.Create(_GET_32(buffer, ref offset));
                case 2: return LPCValueFactory.Create(System.BitConverter.Int32BitsToSingle(_GET_32(buffer, ref offset)));
                case 3:
                    n = _GET_32(buffer, ref offset);
                    return LPCValueFactory.Create(_GET_STR(buffer, ref offset, n));
                case 4:
                    n = _GET_32(buffer, ref offset);
                    byte[] b = new byte[n];
                    System.Buffer.BlockCopy(buffer, offset, b, 0, n);
                    offset += n;
                    return LPCValueFactory.Create(b);
                case 5:
                    n = _GET_32(buffer, ref offset);
                    LPCValue a = LPCValueFactory.CreateArray();
                    for (int i = 0; i < n; i++) a.AsArray.Add(Decode(buffer, ref offset));
                    return a;
                case 6:
                    n = _GET_32(buffer, ref offset);
                    LPCValue m = LPCValueFactory.CreateMapping();
                    for (int i = 0; i < n; i++)
                    {
                        LPCValue k = Decode(buffer, ref offset);
                        // Key first, then value, matching Encode's order; non-int keys go through
                        // AsString.
                        m.AsMapping.Add(k.IsInt ? (object)k.AsInt : k.AsString, Decode(buffer, ref offset));
                    }
                    return m;
                default:
                    throw new System.FormatException("LPC buffer: bad type " + type);
            }
        }
    }
}
