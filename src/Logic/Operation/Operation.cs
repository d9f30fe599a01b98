/*
 * Turns a flat name, value, name, value argument list into an LPC mapping for the command classes
 * to send through Communicate. ToLPC converts each value according to its runtime type.
 */
using System.Collections.Generic;
using Logic.LPC;

namespace Logic
{
    /// <summary>
    /// 发给服务器的命令：Operation.CmdXxx.Go 把参数打包成映射，经Communicate发出
    /// </summary>
    public static partial class Operation
    {
        // 参数表：名字, 值, 名字, 值 ...
        public static LPCValue PackArgs(params object[] args)
        {
            LPCValue m = LPCValueFactory.CreateMapping();
            // Only whole pairs are read, so with an odd count the last name is dropped: ("a", 1,
            // "b") yields only a → 1.
            for (int i = 0; i + 1 < args.Length; i += 2)
            {
                // Each name must be a string, because a name of any other type throws on the cast.
                m.AsMapping.Add((string)args[i], ToLPC(args[i + 1]));
            }
            return m;
        }

        static LPCValue ToLPC(object v)
        {
            if (v is LPCValue) return (LPCValue)v;
            if (v is int) return LPCValueFactory.Create((int)v);
            // long and double are narrowed to int and float, so a long outside the int range
            // wraps.
            if (v is long) return LPCValueFactory.Create((int)(long)v);
            if (v is float) return LPCValueFactory.Create((float)v);
            if (v is double) return LPCValueFactory.Create((float)(double)v);
            // bool has no LPC form of its own here and is sent as 1 or 0.
            if (v is bool) return LPCValueFactory.Create((bool)v ? 1 : 0);
            if (v is string) return LPCValueFactory.Create((string)v);
            if (v is byte[]) return LPCValueFactory.Create((byte[])v);
            if (v is LPCMapping) return LPCValueFactory.Create((LPCMapping)v);
            if (v is LPCArray) return LPCValueFactory.Create((LPCArray)v);
            // Any sequence of strings, such as a string[] or List<string>, becomes an LPC array of
            // string values.
            if (v is IEnumerable<string>)
            {
                LPCValue a = LPCValueFactory.CreateArray();
                foreach (string s in (IEnumerable<string>)v) a.AsArray.Add(LPCValueFactory.Create(s));
                return a;
            }
            if (v == null) return LPCValueFactory.Create();
            // Other types, such as short or an enum, go through Convert.ToInt32, which throws for
            // types it cannot convert.
            return LPCValueFactory.Create(System.Convert.ToInt32(v));
        }
    }
}
