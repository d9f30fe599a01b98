/*
 * Dispatches calls by method name through reflection over the static ScriptM methods. Each
 * argument is converted to its parameter's type, and the result is converted to the requested
 * type. Script numbers map to methods named SCRIPT_<n>. To bridges LPCValue and plain int, float
 * and string values.
 */
using System;
using System.Reflection;
using Logic.LPC;

/// <summary>
/// 按名字调用公式（CALC_*等），按编号调用脚本（SCRIPT_编号）
/// </summary>
public partial class ScriptM
{
    // 周返利礼包，由CALC_WEEK_REBATE等填写
    static LPCValue weekRebates;

    public static T Formula<T>(string name, params object[] args)
    {
        return (T)To(Formula(name, args), typeof(T));
    }

    public static object Formula(string name, params object[] args)
    {
        // A null params array counts as zero arguments.
        args = args ?? new object[0];
        foreach (MethodInfo m in typeof(ScriptM).GetMethods(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
        {
            ParameterInfo[] ps = m.GetParameters();
            // Matching uses only the name and the argument count, and the first match wins;
            // overloads with the same count are not told apart by parameter type.
            if (m.Name != name || ps.Length != args.Length) continue;
            object[] a = new object[ps.Length];
            for (int i = 0; i < ps.Length; i++) a[i] = To(args[i], ps[i].ParameterType);
            return m.Invoke(null, a);
        }
        // When nothing matches, the exception carries the name and the count, such as "CALC_X/2".
        throw new MissingMethodException("ScriptM", name + "/" + args.Length);
    }

    public static object Invoke(int scriptNo, params object[] args)
    {
        return Formula("SCRIPT_" + scriptNo, args);
    }

    // 参数和结果按需要的类型转换：LPC值取出其中的整数、浮点或字符串
    static object To(object v, Type t)
    {
        // Null and values already of the target type pass through unchanged.
        if (v == null || t.IsInstanceOfType(v)) return v;
        LPCValue lpc = v as LPCValue;
        if (lpc != null)
        {
            if (t == typeof(int)) return lpc.AsInt;
            if (t == typeof(float)) return lpc.AsFloat;
            if (t == typeof(string)) return lpc.AsString;
        }
        if (t == typeof(LPCValue))
        {
            if (v is int) return LPCValueFactory.Create((int)v);
            if (v is string) return LPCValueFactory.Create((string)v);
        }
        // Everything else goes to Convert.ChangeType, which throws when no conversion exists.
        return Convert.ChangeType(v, t);
    }
}
