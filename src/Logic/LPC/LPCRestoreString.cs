/*
 * Parses the text form written by LPCSaveString back into an LPCValue with a recursive scanner
 * that threads one shared position through every helper. RestoreFromString parses one value and
 * then requires that only whitespace remains. Restore dispatches on the next token to arrays,
 * mappings, quoted strings, hex buffers or numbers, and RestoreString undoes the escapes
 * SaveString applied. The checks it makes throw FormatException.
 */
using System;
using System.Globalization;
using System.Text;

namespace Logic.LPC
{
    /// <summary>
    /// 从LPCSaveString保存的文本还原LPC值
    /// </summary>
    public static class LPCRestoreString
    {
        public static LPCValue RestoreFromString(string s)
        {
            int pos = 0;
            LPCValue v = Restore(s, ref pos);
            Skip(s, ref pos);
            if (pos != s.Length) throw new FormatException("LPC text: unexpected '" + s.Substring(pos) + "'");
            return v;
        }

        static void Skip(string s, ref int pos)
        {
            while (pos < s.Length && char.IsWhiteSpace(s[pos])) pos++;
        }

        /// <summary>
        /// Whitespace is skipped even when the token does not match, so pos can move forward on a
        /// false return.
        /// </summary>
        static bool Take(string s, ref int pos, string token)
        {
            Skip(s, ref pos);
            if (string.CompareOrdinal(s, pos, token, 0, token.Length) != 0) return false;
            pos += token.Length;
            return true;
        }

        static LPCValue Restore(string s, ref int pos)
        {
            Skip(s, ref pos);
            if (pos >= s.Length) throw new FormatException("LPC text: value expected");
            if (Take(s, ref pos, "({"))
            {
                LPCValue arr = LPCValueFactory.CreateArray();
                // Both a trailing comma and none are accepted: for "({1,2,})" it reads 1, takes
                // ',', reads 2, takes ',', then the loop test takes "})"; "({})" ends at once.
                while (!Take(s, ref pos, "})"))
                {
                    arr.AsArray.Add(Restore(s, ref pos));
                    if (Take(s, ref pos, "})")) break;
                    if (!Take(s, ref pos, ",")) throw new FormatException("LPC text: ',' expected in array");
                }
                return arr;
            }
            if (Take(s, ref pos, "(["))
            {
                LPCValue map = LPCValueFactory.CreateMapping();
                while (!Take(s, ref pos, "])"))
                {
                    LPCValue key = Restore(s, ref pos);
                    if (!Take(s, ref pos, ":")) throw new FormatException("LPC text: ':' expected in mapping");
                    // Int keys stay ints and every other key goes through AsString, so a float or
                    // container key throws InvalidCastException.
                    map.AsMapping.Add(key.IsInt ? (object)key.AsInt : key.AsString, Restore(s, ref pos));
                    if (Take(s, ref pos, "])")) break;
                    if (!Take(s, ref pos, ",")) throw new FormatException("LPC text: ',' expected in mapping");
                }
                return map;
            }
            char c = s[pos];
            if (c == '"') return LPCValueFactory.Create(RestoreString(s, ref pos));
            if (c == '<')
            {
                int end = s.IndexOf('>', pos);
                string hex = s.Substring(pos + 1, end - pos - 1);
                pos = end + 1;
                return LPCValueFactory.Create(Convert.FromHexString(hex));
            }
            int start = pos;
            // A number may start with a sign, then letters, digits and dots, with + or - allowed
            // only right after e or E, so "-1.5e-3" is scanned whole.
            if (c == '-' || c == '+') pos++;
            while (pos < s.Length && (char.IsLetterOrDigit(s[pos]) || s[pos] == '.' || ((s[pos] == '-' || s[pos] == '+') && (s[pos - 1] == 'e' || s[pos - 1] == 'E')))) pos++;
            string num = s.Substring(start, pos - start);
            int i;
            // Ints are tried first, so "3" becomes INT while "3.0", which SaveString emits for
            // whole floats, becomes FLOAT.
            if (int.TryParse(num, NumberStyles.Integer, CultureInfo.InvariantCulture, out i)) return LPCValueFactory.Create(i);
            float f;
            if (float.TryParse(num, NumberStyles.Float, CultureInfo.InvariantCulture, out f)) return LPCValueFactory.Create(f);
            throw new FormatException("LPC text: bad value '" + num + "'");
        }

        static string RestoreString(string s, ref int pos)
        {
            StringBuilder sb = new StringBuilder();
            for (pos++; pos < s.Length && s[pos] != '"'; pos++)
            {
                char c = s[pos];
                if (c == '\\' && pos + 1 < s.Length)
                {
                    c = s[++pos];
                    // Only n, r and t map to control characters after a backslash; any other
                    // escaped character, such as a quote or a backslash, stands for itself.
                    c = c == 'n' ? '\n' : c == 'r' ? '\r' : c == 't' ? '\t' : c;
                }
                sb.Append(c);
            }
            if (pos >= s.Length) throw new FormatException("LPC text: unterminated string");
            pos++;
            return sb.ToString();
        }
    }
}
