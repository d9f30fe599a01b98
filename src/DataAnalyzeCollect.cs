/*
 * Reports login and online time to DataAnalyzeSupport. After each successful login it records the
 * account and role id, then recreates a 180-second timer named onlineTimeCheck that records an
 * online event only while the player is in game.
 */
using Logic;
using System.Collections.Generic;
using UnityEngine;

public class DataAnalyzeCollect : MonoBehaviour
{
    void Awake()
    {
        // Wrapped in Scheduler.Call so a failure while subscribing is logged instead of aborting
        // Awake.
        Scheduler.Call(delegate()
        {
            ME.eventLoginOK += OnLoginOK;
        });
    }

    void OnDestroy()
    {
        ME.eventLoginOK -= OnLoginOK;
    }

    void OnLoginOK()
    {
        DataAnalyzeSupport.OnLoginOK(Communicate.AccountInfo.Query("account", string.Empty), ME.user.GetRid());

        Timer.Delete("onlineTimeCheck");
        new Timer("onlineTimeCheck", 180, new Task(delegate(object para, object[] list)
        {
            Scheduler.Call(delegate()
            {
                if (ME.isInGame)
                {
                    DataAnalyzeSupport.RecordEvent("online", new Dictionary<string, string>() { { "account", Communicate.AccountInfo.Query("account", string.Empty) }, { "rid", ME.user.GetRid() }, { "time", "180" } });
                }
            });
        }));
    }
}
