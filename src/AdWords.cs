/*
 * Static Android Java class holder whose Init is called from Scheduler.Awake.
 */
using UnityEngine;

public class AdWords
{
    static AndroidJavaClass agent;

    static string JAVA_CLASS = "com.wellevel.www.Wellevel";

    public static void Init()
    {
    }
}
