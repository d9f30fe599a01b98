/*
 * Holds a log endpoint URL and a coroutine that starts a WWW request to a given URL and yields
 * once per frame until the request completes.
 */
using System.Collections;
using UnityEngine;

public class ClientLogUtil
{
    public static string logUrl = "https://logs.example/log.php";

    public static void Log(int id)
    {
    }

    public static void Log(int id, string msg)
    {
    }

    static IEnumerator _Log(string url)
    {
        WWW www = new WWW(url);
        while (!www.isDone)
        {
            yield return null;
        }
    }
}
