/*
 * Writes an LPCValue as text that LPCRestoreString reads back, recursing through arrays and
 * mappings and appending everything to one StringBuilder. Every array element and mapping pair is
 * followed by a comma, including the last, and mapping pairs come out in insertion order.
 */
using System;
using System.Globalization;
using System.Text;

namespace Logic.LPC
{
    /// <summary>
    /// 把LPC值保存为文本：123  1.5  "abc"  ({ 1, 2, })  ([ "a" : 1, ])  &lt;0a0b&gt;
    /// </summary>
    public static class LPCSaveString
    {
        public static string SaveToString(LPCValue v)
        {
            StringBuilder sb = new StringBuilder();
            Save(v, sb);
            return sb.ToString();
        }

        static void Save(LPCValue v, StringBuilder sb)
        {
            // Null and undefined both become 0, which restores as the int 0, so undefined does not
            // survive the round trip.
            if (v == null || v.IsUndefined)
                sb.Append('0');
            else if (v.IsInt)
                sb.Append(v.AsInt.ToString(CultureInfo.InvariantCulture));
            else if (v.IsFloat)
            {
                string f = v.AsFloat.ToString("R", CultureInfo.InvariantCulture);
                // Round-trip format keeps the exact float; a whole value such as 3 prints "3" and
                // gets ".0" so it restores as FLOAT, while text already holding '.', an exponent,
                // NaN or Infinity is left alone.
                sb.Append(f.IndexOfAny(new[] { '.', 'E', 'N', 'I' }) < 0 ? f + ".0" : f);
            }
            else if (v.IsString)
                SaveString(v.AsString, sb);
            else if (v.IsBuffer)
                sb.Append('<').Append(BitConverter.ToString(v.AsBuffer).Replace("-", string.Empty)).Append('>');
            else if (v.IsArray)
            {
                sb.Append("({");
                foreach (LPCValue e in v.AsArray.Values)
                {
                    Save(e, sb);
                    sb.Append(',');
                }
                sb.Append("})");
            }
            else
            {
                sb.Append("([");
                LPCMapping m = v.AsMapping;
                foreach (object k in m.Keys)
                {
                    // Int keys are written bare and all other keys as quoted strings via ToString.
                    if (k is int) sb.Append((int)k); else SaveString(k.ToString(), sb);
                    sb.Append(':');
                    Save(m[k], sb);
                    sb.Append(',');
                }
                sb.Append("])");
            }
        }

        static void SaveString(string s, StringBuilder sb)
        {
            sb.Append('"');
            foreach (char c in s)
            {
                switch (c)
                {
                    case '"': sb.Append("\\\""); break;
                    case '\\': sb.Append("\\\\"); break;
                    case '\n': sb.Append("\\n"); break;
                    case '\r': sb.Append("\\r"); break;
                    case '\t': sb.Append("\\t"); break;
                    default: sb.Append(c); break;
                }
            }
            sb.Append('"');
        }
    }
}
