// Stand-in for the Facebook SDK and its wrapper (not their code): nobody is signed in, no friends, and the
// calls are recorded without an answer.
using System.Collections.Generic;
using UnityEngine;

public static class FB
{
    public static bool IsLoggedIn { get { return false; } }
}

public static class FaceBookApi
{
    public delegate void Callback(object result);

    public static readonly List<string> calls = new List<string>();
    public static Dictionary<string, bool> friends = new Dictionary<string, bool>();
    public static Dictionary<string, string> friendsName = new Dictionary<string, string>();
    public static Dictionary<string, Texture> friendsPicture = new Dictionary<string, Texture>();

    public static void Share(string link, string name, string caption, string description, string picture, Callback callback)
    {
        calls.Add("Share " + link);
    }

    public static void AppRequest(string message, string title, string[] to, Callback callback)
    {
        calls.Add("AppRequest " + message);
    }

    public static void Logout() { calls.Add("Logout"); }
}
