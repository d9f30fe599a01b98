/*
 * Drives client startup. Awake stores the instance for AutoQuit, probes whether the dynamic font
 * renders, and starts two downloads: the server list and a JSON value read into iCanCreateMummy.
 * Start runs Init, which waits for a support check, loads fonts, game config and builtin
 * resources, and runs App.Init. It then waits until App reports initialised, a pool instance
 * exists and the server list has arrived, and only then sets the static init flag. A failed
 * server-list download shows an alert and schedules an automatic exit.
 */
using System.Collections;
using UnityEngine;

public class GameInitCtr : MonoBehaviour
{
    /// <summary>
    /// Keeps this default when the download fails, the body is blank, or the JSON lacks a ret key.
    /// Otherwise it is replaced by the parsed integer.
    /// </summary>
    public static int iCanCreateMummy = 63;
    static GameInitCtr instance;
    public static bool init = false;
    /// <summary>
    /// Set only by LoadServerList on success. Init polls this without a timeout, so after a failed
    /// download it is AutoQuit that ends the app.
    /// </summary>
    public bool serverlistGot = false;

    void Awake()
    {
        Scheduler.Add("游戏初始化开始");

        //全局存储
        instance = this;
        //检查字体
        CheckFont();
        //获取服务器列表
        StartCoroutine(LoadServerList());
        StartCoroutine(CheckCanCreateMummy());    
    }

    // Use this for initialization
    void Start()
    {
        StartCoroutine(Init());
    }

    /// <summary>
    /// Decides App.dynamicFont by making the dynamic font rasterise a sample localised string, then
    /// scanning its atlas for any pixel with non-zero alpha. If every pixel is fully transparent,
    /// the font is treated as unusable and the font switch is skipped.
    /// </summary>
    void CheckFont()
    {
        Scheduler.Add("开始确认本机使用的字体");
        App.dynamicFont = false;
        UIFont loadFonts = (Resources.Load("font/font_dynamic") as GameObject).GetComponent<UIFont>();
        loadFonts.dynamicFont.RequestCharactersInTexture(L.ACTIVITYUI_MENU_1);
        Texture2D tex = (Texture2D)loadFonts.dynamicFont.material.mainTexture;
        Color titleColor;
        Color[] textures = tex.GetPixels();
        Debug.Log("length = " + textures.Length);
        for (int i = 0; i < textures.Length; i++)
        {
            titleColor = textures[i];
            if (titleColor.a != 0)
            {                
                App.dynamicFont = true;
                break;
            }
        }
        Debug.Log("是否可以使用动态字体 ： " + App.dynamicFont);
        if (App.dynamicFont)
        {
            FontSwitchCtr.SwitchFont();
        }
        
        Scheduler.Add("字体确认完毕");
    }

    IEnumerator Init()
    {
        TelveNo.CheckSupport();

        yield return null;

        while (!TelveNo.IsInitFinished())
        {
            yield return null;
        }

        yield return new WaitForSeconds(0.5f);

        ClientLogUtil.Log(101);
        //动态加载字体
        Scheduler.Add("开始加载字体");
        App.artFont = (Resources.Load("font/artfont") as GameObject).GetComponent<UIFont>();

        // Runs again here even if CheckFont already ran it, now with artFont assigned.
        FontSwitchCtr.SwitchFont();

        yield return null;
        yield return null;

        Scheduler.Add("字体加载结束");

        ClientLogUtil.Log(102);
        //游戏配置
        Scheduler.Add("开始加载配置");
        GameObject gameConfigPrefab = ResourceLoader<GameObject, DefaultParser>.RawObject("etc/GameConfig");
        Object.Instantiate(gameConfigPrefab);
        Scheduler.Add("加载配置完成");

        ClientLogUtil.Log(103);

        //载入内置数据
        Scheduler.Add("内置资源初始化开始");
        BuiltinResourceM.Init();
        ClientLogUtil.Log(104);

        //启动游戏
        Scheduler.Add("App初始化开始");
        App.Init();

        Scheduler.Add("App初始化完成");
        // Started but not awaited, so Init goes on without waiting for the third-party SDK to
        // load.
        StartCoroutine(LoadSDK());

        while (!App.IsInit)
        {
            yield return null;
        }

        // Pool.instance is assigned outside this class, so Init polls once per frame until it
        // exists before calling Pool.Init.
        while (Pool.instance == null)
        {
            yield return null;
        }
        
        Pool.Init();             
        while (!serverlistGot)
        {
            yield return null;
        }
        Scheduler.Add("服务器列表获取完毕");        

        ClientLogUtil.Log(105);
        init = true;
        Scheduler.Add("游戏初始化全部完成");

        ADSupport.ActivateAD("init", string.Empty, string.Empty, string.Empty);
    }

    IEnumerator LoadServerList()
    {
        Scheduler.Add("开始获取服务器列表");

        // Reading App.ver here also loads ver.txt if it has not been read yet.
        WWW www3 = new WWW(Logic.GameSetting.ServerlistFilePath + "?ver=" + App.ver);

        yield return www3;

        if (!string.IsNullOrEmpty(www3.error))
        {
            PhoneTool.OnLogin(L.GameInitCtr_1);
            App.alart.Show(L.GameInitCtr_2);
             
            AutoQuit(5000);
            yield break;
        }
        Debug.Log("服务器列表获取成功：" + www3.text);

        Logic.ServerListM.Set(www3.text);
        serverlistGot = true;
    }
    IEnumerator LoadSDK()
    {
        if (SdkBase.is3rd)
        {
            while (!Sdk3rd.isLoad)
            {
                yield return null;
            }
        }
    }

    IEnumerator _AutoQuit(float timeout)
    {
        yield return new WaitForMSeconds(timeout);
        App.Exit();
    }

    /// <summary>
    /// Dispatches through the instance stored in Awake, so it throws if called before any
    /// GameInitCtr has woken.
    /// </summary>
    public static void AutoQuit(float timeout)
    {
        Coroutine.DispatchService(instance._AutoQuit(timeout));
    }


    IEnumerator CheckCanCreateMummy()
    {
        WWW www = new WWW("http://update.example/autoupdate/web/game_start.php");
        yield return www;
        // Yielding the WWW already waits for completion, so this loop normally ends at once.
        while (!www.isDone)
        {
            yield return null;
        }

        if (!string.IsNullOrEmpty(www.error) || string.IsNullOrEmpty(www.text.Trim()))
        {
            yield break;
        }
        LitJson.JsonData json = LitJson.JsonMapper.ToObject(www.text.Trim());
        if (json == null)
        {
            yield break;
        }
        if (json.Contains("ret"))
        {
            // Converting through the string form accepts both numeric and numeric-string values. A
            // non-numeric value throws and ends this coroutine, leaving the previous value.
            iCanCreateMummy = System.Convert.ToInt32(json["ret"].ToString());
        }
        Debug.Log("iCanCreateMummy = "+iCanCreateMummy);
        
    }
}
