/*
 * Persistent per-frame driver. Each Update pumps network and message processing once App is
 * initialised, then runs timers and coroutines, logging any exception so later frames still run.
 * Awake and Start initialise and start the tracking SDKs. Call wraps callbacks so their exceptions
 * are logged, and the ac switch forces twenty-times game speed.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Scheduler : MonoBehaviour
{
    static List<string> logs = new List<string>();

    public bool ac = false;
    public bool autoWin = false;
    bool dc = false;
    int tick;

    void Awake()
    {
        //这个类是游戏心脏，它的生命周期必须跟随游戏一辈子
        DontDestroyOnLoad(gameObject);

        Appsflyer.Init();
        Chartboost.Init();
        AdWords.Init();
    }
    
    void Start()
    {
        Appsflyer.SendTracking();
        Chartboost.Start();
    }

    void Update()
    {
        try
        {
            // Communicate and MsgM run only after App.Init completes, while Timer and Coroutine
            // run from the first frame. An exception skips the remaining pumps for that frame
            // only.
            if (App.IsInit)
            {
                Logic.Communicate.Update();
                Logic.MsgM.Update();
            }

            Logic.Timer.Update();

            Coroutine.Update();

        }
        catch (Exception e)
        {
            Debug.LogError(e);
        }
        //加速
        if (ac)
        {
            Time.timeScale = 20.0f;
            dc = false;
        }
        else if (!dc && Mathf.Abs(Time.timeScale - 20.0f) < 0.1f)
        {
            dc = true;
            Time.timeScale = 1.0f;
        }
    }

    public delegate void SafeCallFunc();

    /// <summary>
    /// A null f throws inside the try and is logged like any other exception.
    /// </summary>
    public static void Call(SafeCallFunc f)
    {
        try
        {
            f();
        }
        catch (Exception e)
        {
            Debug.LogError(e);
        }
    }

    public void didReceiveMemoryWarning(string para) 
    {
        
    }

    public static void Add(string content, params object[] args)
    {
    }

    public static void Print()
    {
        Debug.LogWarning("===============start");
        foreach (string content in logs)
        {
            Debug.LogWarning(content);
        }
        logs.Clear();
        Debug.LogWarning("===============end");
    }

    bool toWin = false;
    IEnumerator AutoWin()
    {
        yield return new WaitForMSeconds(1000);
        Logic.Communicate.Send2GS("CMD_DEBUG_SET_COMBAT_RESULT", Logic.Operation.PackArgs("result", 28));

        yield return new WaitForMSeconds(3000);

        toWin = false;
    }
}
