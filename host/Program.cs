// The program's start: does Unity's part and no more. It loads the first level (Splash) and puts up its objects
// as Unity would (the Scheduler heart with SceneM and App, the UI root "Model", Pool, the full-screen loading
// UI and GameInitCtr), runs frames until the game is initialised, and starts the game server stand-in on the
// port of the server list that the game read.
using System;
using UnityEngine;

public static class Program
{
    // The first level's objects, then frames until GameInitCtr says the start is done.
    public static bool Start()
    {
        Application.LoadLevel("Splash");
        GameObject heart = new GameObject("Scheduler");
        heart.AddComponent<Scheduler>();
        heart.AddComponent<SceneM>();
        heart.AddComponent<App>();
        new GameObject("Model");
        new GameObject("Pool").AddComponent<Pool>();
        new GameObject("FullLoadingUI").AddComponent<FullLoadingUI>();
        new GameObject("GameInitCtr").AddComponent<GameInitCtr>();
        return Engine.RunUntil(() => (GameInitCtr.init && App.IsInit) || Application.quit, 2000) && !Application.quit;
    }

    public static int Main(string[] args)
    {
        if (!Start())
        {
            Console.WriteLine("host: the game did not finish its start" + (Application.quit ? " (it quit)" : string.Empty));
            return 1;
        }
        using (var server = new GameServerStandIn.GameServer(Logic.GameSetting.GetAAAPort()))
        {
            Console.WriteLine("host: game initialised in " + Time.frameCount + " frames, scene " + SceneM.CurrScene
                + ", game server stand-in on 127.0.0.1:" + server.port);
        }
        return 0;
    }
}
