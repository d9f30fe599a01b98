// Stand-in for the DataEye analytics SDK (not its code): records the calls, sends nothing.
using System.Collections.Generic;
using System.Linq;

public static class DataEyeSupport
{
    public static readonly List<string> calls = new List<string>();

    public static void SetLevel(int level) { calls.Add("SetLevel " + level); }

    public static void Logout() { calls.Add("Logout"); }

    public static void Login(string account) { calls.Add("Login " + account); }

    public static void Register(string account) { calls.Add("Register " + account); }

    public static void OnEvent(string name, Dictionary<string, string> values) { calls.Add("OnEvent " + name + " " + string.Join(",", values.Select(kv => kv.Key + "=" + kv.Value))); }
}
