/*
 * Starts the SDK on a single persistent GameObject named NAME. Awake removes stray copies of the
 * component from other objects, and Init loads sdk/comm.ini from StreamingAssets, starts fetching
 * remote settings, and attaches components listed in the Common section. The parsed config is held
 * in static properties, so GetSetting, the id properties and LoadRemoteSetting all need Init to
 * have run first.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using LitJson;
using System.Reflection;
using UnityEngine;

/// <summary>
/// qc系统的入口类
/// </summary>
public class TelveNo : MonoBehaviour
{
    public const string NAME = "TelveNo";
    //配置文件在 StreamingAssets中的路径
    public const string CFG_PATH = "sdk/comm.ini";

    private static TelveNo instance = null;

    public static Dictionary<string, Dictionary<string,string>> config { get; private set; }

    public static Dictionary<string, string> commonConfig { get; private set; }

    public static Dictionary<string, string> remoteSetting { get; private set; }

    public static string DistributeSign
    {
        get
        {
            return commonConfig.GetValue<string, string>("DistributeSign", "qc");
        }
    }

    public static string AppID
    {
        get
        {
            return commonConfig.GetValue<string, string>("AppID", "2");
        }
    }

    public static string Version
    {
        get
        {
            return commonConfig.GetValue<string, string>("Version", "1.0.0.1");
        }
    }

    void Awake()
    {
        // A TelveNo on any other object only makes sure the named object exists and then removes
        // itself, so Init runs only on the object named NAME.
        if (gameObject.name != NAME) {
            CheckSupport();
            Component.Destroy (gameObject.GetComponent<TelveNo>());
            return ;
        }

        DontDestroyOnLoad (this);
        instance = this;

        Init();

    }

    void Init()
    {
        config = ConfigUtil.ReadWholeIni(ConfigUtil.GetStreamingAssetsPath(CFG_PATH));
        // A missing or unreadable file leaves commonConfig empty, so each getter falls back to its
        // default value.
        commonConfig = config.GetValue<string, Dictionary<string,string>>("Common", new Dictionary<string, string>());
        // remoteSetting is an empty map before the request starts, so GetSetting works while the
        // request is pending or after it fails.
        remoteSetting = new Dictionary<string, string>();

		// StartCoroutine runs LoadRemoteSetting at once up to its first yield, and that part reads
		// commonConfig, so commonConfig must be assigned above first.
		StartCoroutine(LoadRemoteSetting());

        string lang = commonConfig.GetValue<string, string>("Language", "zh_cn");
        LanguageSupport.Init(lang);

        gameObject.AddComponent<DataAnalyzeSupport>();

        Dictionary<string, string> additionAndExtern = config.GetValue<string, Dictionary<string,string>>("Addition", new Dictionary<string, string>());

        // Each Common key starting with "Addition_", compared without case, names a type. For
        // example, Addition_X=Foo.Bar makes Toolkit.FindType search every loaded assembly for the
        // full name Foo.Bar. A MonoBehaviour type found there is added to this object, and
        // failures are logged before the loop moves on.
        foreach (string key in commonConfig.Keys)
        {
            if (!key.StartsWith("Addition_",StringComparison.OrdinalIgnoreCase))
                continue;
            string clsName = commonConfig[key];

            try
            {
                Type t = Toolkit.FindType(clsName);

                if (t == null)
                {
                    Debug.LogWarning("Not found Type:" + clsName);
                    continue;
                }

                if (!typeof(MonoBehaviour).IsAssignableFrom(t))
                {
                    Debug.LogWarning("Type:" + clsName + " is not MonoBehaviour");
                    continue;
                }

                gameObject.AddComponent(t);
                Debug.Log("QCSDk load addition:" +  t.FullName);
            }
            catch (Exception e)
            {
                Debug.LogException(e);
            }

        }

    }

    public static string GetSetting(string key, string defValue = "")
    {
        // Lookup order is remote settings first, then the Common section, then defValue.
        if(remoteSetting.ContainsKey(key))
            return remoteSetting[key];
        if(commonConfig.ContainsKey(key))
            return commonConfig[key];

        return defValue;
    }

    /// <summary>
    /// Checks the support. 确保场景中存在挂载了TelveNo的对象
    /// </summary>
    public static void CheckSupport()
    {
        // An existing object that already has a TelveNo is left as it is, and one without gets the
        // component. Otherwise a new object is created already carrying the name, so its component
        // passes the name check in Awake.
        GameObject go = GameObject.Find(NAME);

        //先判断这个物体是否存在于场景中，如果存在，继续判断其的实例是否存在，无实例添加，否则直接返回
        if (go != null)
        {
            if(go.GetComponent<TelveNo>() == null)
            {
                go.AddComponent<TelveNo>();
            }
            else
            {
                return;
            }

        }
        //如果go不存在，则创建，并添加TelveNo组件
         else
        {
            go = new GameObject(NAME, typeof(TelveNo));
        }

        go.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
    }

    public static bool IsInitFinished()
    {
        // Always returns true, whether or not the remote settings have arrived.
        return true;
    }

    public static void AddCommonParams(IDictionary<string, string> map)
    {

        // This uses Add, so a Dictionary that already holds either key throws.
        map.Add("distributeSign", DistributeSign);
        map.Add("appID", AppID);
    }

    /// <summary>
    /// Loads the remote setting. 向远程地址请求配置
    /// </summary>
    private static IEnumerator LoadRemoteSetting()
    {
        // With no URL configured, the coroutine ends and remoteSetting stays empty. Otherwise the
        // form is posted and polled once per frame. On error, the failure is logged and the
        // earlier settings are kept; on success, the JSON object response replaces remoteSetting
        // as a whole.
        string remoteSettingURL = commonConfig.GetValue<string, string>("RomateSettingURL", string.Empty);
        if (string.IsNullOrEmpty(remoteSettingURL))
            yield break;

        WWWForm postData = new WWWForm();
        postData.AddField("distributeSign", DistributeSign);
        postData.AddField("appID", AppID);
        postData.AddField("Ver", Version);
        yield return null;

        using(WWW www = new WWW(remoteSettingURL, postData))
        {
            while(!www.isDone)
            {
                yield return null;
            }

            if (!string.IsNullOrEmpty(www.error))
            {
                Debug.LogError("Load Remote Setting Failed:"+ www.error);
                yield break;
            }

            remoteSetting = JsonToDictionary.ToDictoryary(www.text);

        }
    }


    /// <summary>
    /// 和native层交互
    /// </summary>
    /// <returns>The call.</returns>
    /// <param name="method">Method.</param>
    /// <param name="args">Arguments.</param>
    static AndroidJavaClass androidPlatformSupport;  //是一个类
    public static void CommonNativeCall(string method, string args)
    {
        try
        {
            // The Java class handle is created on first use and then cached. Any exception is
            // swallowed, so the call does nothing wherever the class cannot be reached.
            if (androidPlatformSupport == null)
            {
                androidPlatformSupport = new AndroidJavaClass("com.wellevel.CommonNativeCall");
            }
            androidPlatformSupport.CallStatic("eval", method, args);
        }
        catch (System.Exception)
        {

        }
        
    }

}
