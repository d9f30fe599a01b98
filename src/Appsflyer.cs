/*
 * Thin wrapper over static methods of one Android Java class. Each call creates the class handle
 * on first use, caches it in agent, then invokes the named static method with the given arguments.
 * Every exception is swallowed, so where that class cannot be loaded the calls do nothing.
 */
using UnityEngine;

public class Appsflyer
{
    static AndroidJavaClass agent;

    static string JAVA_CLASS = "com.wellevel.www.Wellevel";

    public static void Init()
    {
        try
        {
            if (agent == null)
            {
                agent = new AndroidJavaClass(JAVA_CLASS);
            }

            agent.CallStatic("afInit");
        }
        catch { }
    }

    public static void SendTracking()
    {
        try
        {
            if (agent == null)
            {
                agent = new AndroidJavaClass(JAVA_CLASS);
            }

            agent.CallStatic("afSendTracking");
        }
        catch { }
    }

    public static void SendTrackingWithEvent(string e, string v)
    {
        try
        {
            if (agent == null)
            {
                agent = new AndroidJavaClass(JAVA_CLASS);
            }

            agent.CallStatic("afSendTrackingWithEvent", e, v);
        }
        catch { }
    }
}
