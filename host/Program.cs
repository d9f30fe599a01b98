// The program's start: does Unity's part and no more. It loads the first level (Splash) and puts up its objects
// as Unity would (the Scheduler heart with SceneM and App, the UI root "Model", Pool, the full-screen loading
// UI, GameInitCtr, the GM window and LotteryCheck), runs frames until the game is initialised, starts the game server stand-in on the port
// of the server list that the game read (and the account and customer-service webs on the ports of their settings), and goes
// to the Login level as the Splash level does.
// With `-- --account NAME` it then plays the player's part: logs in with NAME (password NAME), creates a
// character when the account has none, and runs until the character is in its first room.
using System;
using System.Threading;
using UnityEngine;

public static class Program
{
    // The first level's objects, then frames until GameInitCtr says the start is done.
    public static bool Start()
    {
        Scenes.Hook();
        Application.LoadLevel("Splash");
        GameObject heart = new GameObject("Scheduler");
        heart.AddComponent<Scheduler>();
        heart.AddComponent<SceneM>();
        heart.AddComponent<App>();
        new GameObject("Model");
        new GameObject("Pool").AddComponent<Pool>();
        new GameObject("FullLoadingUI").AddComponent<FullLoadingUI>();
        new GameObject("GameInitCtr").AddComponent<GameInitCtr>();
        GameObject gm = new GameObject("GM");
        gm.AddComponent<BoxCollider>();
        gm.AddComponent<GM>();
        new GameObject("LotteryCheck").AddComponent<LotteryCheck>();
        return Engine.RunUntil(() => (GameInitCtr.init && App.IsInit) || Application.quit, 2000) && !Application.quit;
    }

    // frames in real time, for the answers of the server stand-in
    public static bool RunUntil(Func<bool> done, int maxFrames)
    {
        for (int i = 0; i < maxFrames && !done(); i++)
        {
            Thread.Sleep(5);
            Engine.Frame();
        }
        return done();
    }

    // What a player does on the Login and CharCreate levels.
    public static bool Login(string account)
    {
        if (!RunUntil(() => UnityEngine.Object.FindObjectOfType<LoginUI>() != null, 100)) return false;
        LoginUI ui = UnityEngine.Object.FindObjectOfType<LoginUI>();
        ui.accountInput.text = account;
        ui.passwordInput.text = account;
        ui.startBtn.SendMessage("OnClick");
        RunUntil(() => SceneM.CurrScene == "CharCreate" || Logic.ME.isInGame, 400);
        if (SceneM.CurrScene == "CharCreate")
        {
            CharCreate create = null;
            RunUntil(() => (create = UnityEngine.Object.FindObjectOfType<CharCreate>()) != null && create.infoPanel != null, 100);
            create.infoPanel.GetButton(1).SendMessage("OnClick"); // its create button
        }
        return RunUntil(() => Logic.ME.isInGame && !SceneM.IsLoading && SceneM.CurrScene != "CharCreate" && SceneM.CurrScene != "Login", 800);
    }

    public static int Main(string[] args)
    {
        if (!Start())
        {
            Console.WriteLine("host: the game did not finish its start" + (Application.quit ? " (it quit)" : string.Empty));
            return 1;
        }
        using (var server = new GameServerStandIn.GameServer(Logic.GameSetting.GetAAAPort()))
        using (new GameServerStandIn.AccountWeb(new Uri(Logic.LocalConfigM.GetConfigValue("BindAccountURL")).Port))
        using (new GameServerStandIn.CustomerServiceWeb(new Uri(Logic.CustomerServiceM.webgm).Port))
        {
            Console.WriteLine("host: game initialised in " + Time.frameCount + " frames, scene " + SceneM.CurrScene
                + ", game server stand-in on 127.0.0.1:" + server.port);
            SceneM.Instance.Load("Login", false);
            Engine.Frame();
            Console.WriteLine("host: scene " + SceneM.CurrScene);
            int i = Array.IndexOf(args, "--account");
            if (i >= 0 && i + 1 < args.Length)
            {
                if (!Login(args[i + 1]))
                {
                    Console.WriteLine("host: the login did not reach a room (scene " + SceneM.CurrScene + ")");
                    return 1;
                }
                Console.WriteLine("host: " + Logic.ME.user.GetName() + " (" + Logic.ME.GetRid() + ") is in room "
                    + Logic.AroundM.dbase.Query("current_room/rno").AsInt + ", scene " + SceneM.CurrScene);
            }
        }
        return 0;
    }
}
