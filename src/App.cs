/*
 * Holds global client state and runs one-time startup. Static services (log, alert dialog, fonts,
 * version string) are shared across the client. Init is called by GameInitCtr after the config and
 * builtin resources load. It loads the send and receive packet descriptions, selects the Fastest
 * quality level and registers scene handlers by name. It then initialises each feature module in a
 * fixed order, silences trace output for a list of source files, and finally sets the flag that
 * IsInit exposes. As a component, it forwards device, focus and destroy events to PhoneTool and
 * turns a platform quit request into a confirmation dialog.
 */
using UnityEngine;
using Logic;

public class App : MonoBehaviour
{
    public static TDGAAccount account;
    public static Log log = new LogImpl();
    public static Alart alart = new AlartImpl();

    private static string _ver = string.Empty;
    /// <summary>
    /// Read from ver.txt in streaming assets on first use and cached. An empty file result is never
    /// cached, so the read repeats on every access. GameInitCtr appends it to the server-list URL,
    /// and PlatformDelegate passes it to the login command.
    /// </summary>
    public static string ver
    {
        get
        {
            if (string.IsNullOrEmpty(_ver))
            {
                _ver = FileUtil2.ReadFile(Application.streamingAssetsPath + "/ver.txt");
            }
            return _ver;
        }
        set
        {
            _ver = value;
        }
    }

    public static bool dynamicFont = true;

    /// <summary>
    /// Reads through uiFont, so uiFont must be assigned before first access or this throws a null
    /// reference.
    /// </summary>
    public static Font font
    {
        get
        {
            return App.uiFont.dynamicFont;
        }
    }

    public static UIFont uiFont { get; set; }

    public static UIFont artFont { get; set; }

    /// <summary>
    /// 是否DEBUG模式
    /// </summary>
    public static bool debug
    {
        get
        {
            // Hard-wired to false, so the MsgM.debug branch in Init never runs.
            return false;
        }
    }
    static bool bInit = false;
    /// <summary>
    /// Repeat calls return at once because of bInit. bInit is set only on the last line, so an
    /// exception partway through leaves IsInit false, and a later call starts over from the top.
    /// </summary>
    public static void Init()
    {
        if (bInit) return;
        log.To("App.cs", "开始初始化游戏。");
        
        if (debug)
        {
            MsgM.debug = debug;
        }

        //在游戏中屏幕常亮
        Screen.sleepTimeout = SleepTimeout.NeverSleep;

        //注册发送TCP包
        string strSend = FileUtil2.ReadResourceFile("etc/game/send");
        // Send definitions are passed as separate lines split on newline. The receive description
        // below is passed as one whole string with the mapping encapsulation type.
        MsgM.LoadMessageFile("send", GameUtil.Explode(strSend, "\n"));

        //注册接收TCP包
        string strCommunicate = FileUtil2.ReadResourceFile("etc/game/communicate");
        PktAnalyser.LoadCommDescFile("communicate", strCommunicate, PktAnalyser.EncapType.ET_MAPPING);

        //初始化日志系统
        (log as LogImpl).Init();

        //干掉Fancy的图像
        string[] qualityLevels = QualitySettings.names;
        // Applies the level whose name is exactly Fastest. If no level has that name, the current
        // quality setting stays unchanged.
        for (int i = 0; i < qualityLevels.Length; i++)
        {
            string level = "Fastest";
            if (qualityLevels[i] == level)
            {
                log.Trace("App.cs", "设置画面质量为" + level);
                QualitySettings.SetQualityLevel(i);
            }
        }

        RegisterScene();

        //初始化各个功能模块
        InstanceM.Init();
        Client.MsgCB.Init();
        BattleField.Init();
        AroundM.Init();
        TaskM.Init();
        ArenaM.Init();
        ChatRoomM.Init();
        FriendM.Init();
        ActivityM.Init();
        ModelM.Init();
        EffectM.Init();
        NewBie.Init();
        NpcM.Init();

        //关闭调试信息
        log.EnableTrace("MsgM.cs", false);
        log.EnableTrace("SQLiteDB.cs", false);
        log.EnableTrace("EffectM.cs", false);
        log.EnableTrace("ResourceCtr.cs", false);
        log.EnableTrace("SceneM.cs", false);
        log.EnableTrace("Scene.cs", false);
        log.EnableTrace("NpcGO.cs", false);
        log.EnableTrace("ActionFactory.cs", false);

        log.To("App.cs", "游戏初始化完毕。");
        
        bInit = true;
    }

    public static bool IsInit { get { return bInit; } }

    static bool allowQuit = false;
    /// <summary>
    /// allowQuit is set first so that the OnApplicationQuit raised by Application.Quit lets the
    /// quit proceed instead of cancelling it. Any exception from the analytics end call is
    /// swallowed so it cannot stop the quit.
    /// </summary>
    public static void Exit()
    {
        allowQuit = true;
        try
        {
            TalkingDataGA.OnEnd();
        }
        catch { }

        Application.Quit();
    }
    /// <summary>
    /// A quit not started through Exit is cancelled and replaced by a yes/no dialog. Its confirm
    /// callback calls Exit, and no cancel callback is given.
    /// </summary>
    void OnApplicationQuit()
    {
        if (allowQuit)
        {
            Exit();
            return;
        }

        Application.CancelQuit();
        MenuFactory.ShowBoolDialog(L.App_1, string.Empty,
                delegate(GameObject dialog)
                {
                    Exit();
                },
                null
            );
    }

    void Awake()
    {
        PhoneTool.OnDevice();
    }

    // Use this for initialization
    void Start()
    {
        PhoneTool.OnTDStart();
    }

    void OnDestroy()
    {
        PhoneTool.OnTDEnd();
    }

    /// <summary>
    /// Pauses and resumes the analytics session with window focus, the same pair of calls used by
    /// Start and OnDestroy.
    /// </summary>
    void OnApplicationFocus(bool focus)
    {
        if (focus)
        {
            PhoneTool.OnTDStart();
        }
        else
        {
            PhoneTool.OnTDEnd();
        }
    }

    /// <summary>
    /// Maps scene names to handler instances. These names are the keys later passed to SceneM, such
    /// as "Login" in PlatformDelegate.DelayLogout.
    /// </summary>
    static void RegisterScene()
    {
        log.To("App.cs", "登记所有的场景处理器。");

        //启动场景
        SceneM.RegisterScene("Splash", new SplashScene());

        SceneM.RegisterScene("Login", new LoginScene());
        SceneM.RegisterScene("CharList", new CharListScene());
        SceneM.RegisterScene("CharCreate", new CharCreateScene());
        SceneM.RegisterScene("Pathing", new PathingScene());
        SceneM.RegisterScene("Instance", new InstanceScene());
        SceneM.RegisterScene("Combat", new CombatScene());
        SceneM.RegisterScene("StaticMap", new StaticMapScene());
        SceneM.RegisterScene("Arena", new ArenaScene());
        SceneM.RegisterScene("TaskInstance", new TaskInstanceScene());
        SceneM.RegisterScene("Newbie", new NewbieScene());
        SceneM.RegisterScene("FullScreenUI", new FullScreenUIScene());
        SceneM.RegisterScene("WorldMap", new WorldMapScene());
        SceneM.RegisterScene("Empty", new EmptyScene());
    }
}
