/*
 * Routes login, registration, quit, forum and homepage requests from game code to one platform
 * implementation, which is chosen by class name from configuration, and raises the results as
 * static events. PlatformSupport.Awake reads the "Platform" section of TelveNo.config, sets the UI
 * switches and the channel list, and creates the named AbstractPlatform subclass by reflection. It
 * then gives the instance the coroutine starter and the native-call handle before calling Init.
 * Implementations report back through the Notify helpers, whose message names match the OnRecv
 * methods of PlatformSupport. Those methods turn each result into a status and a map and raise
 * doRegisterResult, doAuthResult or doLogout. NativePlatform forwards each request as a named
 * native call carrying a JSON map.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 抽象原生实现PlatformSupport的分发client类
/// </summary>
public abstract class AbstractPlatform : IAddition
{
	public abstract void Init();

	public abstract void Auth(string channel, string account, string pwd, IDictionary<string, string> extra);

	public abstract void Register(string channel, string account, string pwd, IDictionary<string, string> extra);

	public abstract void QuitGame();

    // 展示论坛
    public abstract void ShowBBS();

    // 展示主页
    public abstract void ShowHomepage();
    
    protected void NotifyInitResult(IDictionary<string, string> args)
	{
		SendMessage("OnRecvInitResult", args);
	}

	protected void NotifyRegisterResult(IDictionary<string, string> args)
	{
		SendMessage("OnRecvRegistResult", args);
	}

	/// <summary>
	/// Extra is read as key, value pairs, so ("a","1","b","2") adds a=1 and b=2. An odd trailing
	/// item is dropped because Length / 2 rounds down, and a key that repeats status, account or
	/// password throws.
	/// </summary>
	protected void NotifyRegisterResult(int status, string account, string password, params string[] extra)
	{
		Dictionary<string, string> args = new Dictionary<string, string>();
		args.Add("status", status.ToString());
		args.Add("account", account);
		args.Add("password", password);
		for (int i = 0; i < extra.Length / 2; ++i)
		{
			args.Add(extra[2*i], extra[2*i+1]);
		}
		NotifyRegisterResult(args);
	}

	protected void NotifyAuthResult(IDictionary<string, string> args)
	{
		SendMessage("OnRecvAuthResult", args);
	}

	/// <summary>
	/// Extra is paired the same way as in NotifyRegisterResult. "3rdplatform" and "token" are added
	/// only when they are non-empty, while status, account and password are always present.
	/// </summary>
	protected void NotifyAuthResult(int status, string platform, string account, string password, string token, params string[] extra)
	{
		Dictionary<string, string> args = new Dictionary<string, string>();
        if (!string.IsNullOrEmpty(platform))
        {
            args.Add("3rdplatform", platform);
        }
		args.Add("status", status.ToString());
		args.Add("account", account);
		args.Add("password", password);
        if (!string.IsNullOrEmpty(token))
        {
            args.Add("token", token);
        }
        for (int i = 0; i < extra.Length / 2; ++i)
        {
            args.Add(extra[2 * i], extra[2 * i + 1]);
        }
		NotifyAuthResult(args);
	}

	protected void NotifyLogout(IDictionary<string, string> args)
	{
		SendMessage("OnRecvLogout", args);
	}
}

/// <summary>
/// 提供接入点给Native客户端
/// </summary>
public class NativePlatform : AbstractPlatform
{
	public override void Init()
	{
        NativeCall("NativePlatformInit", ToJson(null));
	}

	public override void Auth(string channel, string account, string pwd, IDictionary<string, string> extra)
	{
		// Extra must not be null; PlatformSupport.Auth and Register replace null with an empty map
		// before calling here. Add throws if extra already holds a channel, account or password
		// key.
		Dictionary<string, string> args = new Dictionary<string, string>(extra);
		args.Add("channel", channel);
		args.Add("account", account);
		args.Add("password", pwd);
        NativeCall("NativeAuth", ToJson(args));
	}

	public override void Register(string channel, string account, string pwd, IDictionary<string, string> extra)
	{
        Dictionary<string, string> args = new Dictionary<string, string>(extra);
        args.Add("channel", channel);
        args.Add("account", account);
        args.Add("password", pwd);
        NativeCall("NativeRegister", ToJson(args));
	}

    public override void ShowBBS()
    {
        NativeCall("NativeShowBBS", ToJson(null));
    }

    public override void ShowHomepage()
    {
        NativeCall("NativeShowHomepage", ToJson(null));
    }

    public override void QuitGame()
    {
        NativeCall("NativeQuickGame", ToJson(null));
    }
}

/// <summary>
/// 通用的平台SDK支持类：只需修改一个GameObject的属性值就可以自动选择不同的SDK实现。
/// </summary>
public class PlatformSupport : MonoBehaviour
{
    /// <summary>
    /// 具体的平台实现，该属性将会根据PlatformSupport的属性自动进行配置
    /// </summary>
    private static AbstractPlatform platform = null;

    /// <summary>
    /// Status comes from the result's "status" entry and is -1 when that entry is missing or is not
    /// an integer. Args is the whole result map.
    /// </summary>
    public delegate void OnPlatformResult(int status, IDictionary<string, string> args);
    /// <summary>
    /// 注册结果回调
    /// </summary>
    public static event OnPlatformResult doRegisterResult;
    /// <summary>
    /// Auth结果回调
    /// </summary>
    public static event OnPlatformResult doAuthResult;

    public static event OnPlatformResult doLogout;

    /// <summary>
    /// 登录界面是否需要输入账号密码
    /// </summary>
    public static bool NeedInputAccAndPwd { get; private set; }

    /// <summary>
    /// 登录界面是否支持注册新账号
    /// </summary>
    public static bool NeedSupportRegister { get; private set; }

    /// <summary>
    /// 登录界面是否显示论坛按钮
    /// </summary>
    public static bool NeedShowBBS { get; private set; }

    /// <summary>
    /// 登录界面是否显示主页按钮
    /// </summary>
    public static bool NeedShowHomepage { get; private set; }

    /// <summary>
    /// 是否需要处理退出游戏
    /// </summary>
    public static bool NeedHandleQuickGame { get; private set; }

    /// <summary>
    /// 登录界面所有的可用渠道
    /// </summary>
    public static List<string> AllAuthChannel { get; private set; }

    /// <summary>
    /// 登录界面默认提供的登录账号点击第一个可用的授权渠道
    /// </summary>
    public static string DefaultAuthChannel
    {
        get
        {
            // For an AuthPlatform value of "a,b", the default is "a". AllAuthChannel is null until
            // Awake has run, so reading this earlier throws.
            if (AllAuthChannel.Count > 0)
            {
                return AllAuthChannel[0];
            }
            return "qc";
        }
    }

    /// <summary>
    /// 初始化完成
    /// </summary>
    public static bool IsInitFinished { get; private set; }

    /// <summary>
    /// 初始化配置，全都来自TelveNo下
    /// </summary>
    public static Dictionary<string, string> config { get; private set; }

    void Awake()
    {
        // Platform is static. Once an implementation has been created, later PlatformSupport
        // instances skip setup and keep the first implementation and config.
        if (platform != null)
        {
            //已经初始化过
            return;
        }
        // Stays false until the implementation's init result reaches OnRecvInitResult.
        IsInitFinished = false;
        try
        {
            config = Toolkit.GetValue(TelveNo.config, "Platform", new Dictionary<string, string>());
            NeedInputAccAndPwd = GetOnOff("NeedInputAccAndPwd");
            NeedSupportRegister = GetOnOff("NeedSupportRegister");
            NeedShowBBS = GetOnOff("NeedShowBBS");
            NeedShowHomepage = GetOnOff("NeedShowHomepage");
            NeedHandleQuickGame = GetOnOff("NeedHandleQuickGame");
            // AuthPlatform is a comma-separated list. RemoveEmptyEntries makes "a,,b," yield [a,
            // b] and makes an empty value yield an empty list.
            AllAuthChannel = new List<string>(Toolkit.GetValue(config, "AuthPlatform", string.Empty).Split(new char[]{','}, System.StringSplitOptions.RemoveEmptyEntries));

            string platformName = Toolkit.GetValue(config, "Platform", string.Empty);
            // The `is System.Type == false` test is true when FindType returns null. In that case
            // the switches and channel list are still set, but platform stays null, so every
            // static request method below does nothing.
            if (string.IsNullOrEmpty(platformName) || Toolkit.FindType(platformName) is System.Type == false)
            {
                //如果不存在PlatformImpl，则什么都不做
                return;
            }
            // CreateInstance needs a public parameterless constructor. A type that is not an
            // AbstractPlatform leaves platform null through the as cast.
            platform = Toolkit.FindType(platformName).Assembly.CreateInstance(platformName) as AbstractPlatform;
            if (platform == null)
            {
                return;
            }

            Debug.Log("load Platform:" + Toolkit.FindType(platformName).FullName);
            // Both handles are assigned before Init, which may already start a coroutine or make a
            // native call, as NativePlatform.Init does.
            platform.coroutineHandle = StartCoroutine;
            platform.nativeCallHandle = TelveNo.CommonNativeCall;
            platform.Init();
        }
        catch (System.Exception ex)
        {
            Debug.LogError("Load Platform Type failed");
            Debug.LogException(ex);
        }
    }

    /// <summary>
    /// 根据配置做动态绑定，可通用执行Auth功能
    /// 这个函数必须在主线程调用
    /// </summary>
    /// <param name="account">游戏账户名</param>
    /// <param name="pwd">游戏密码</param>
    /// <param name="extra">额外绑定的参数</param>
    public static void Auth(string channel, string account, string pwd, IDictionary<string, string> extra)
    {
        // An empty channel falls back to DefaultAuthChannel. A null extra becomes an empty map, so
        // the implementation's dictionary copy does not throw.
        if (string.IsNullOrEmpty(channel))
        {
            channel = DefaultAuthChannel;
        }
        if (extra == null)
        {
            extra = new Dictionary<string, string>();
        }
        TelveNo.AddCommonParams(extra);

        // With no implementation loaded, the request is dropped and no auth event fires.
        if (platform != null)
        {
            platform.Auth(channel, account, pwd, extra);
        }
    }

    /// <summary>
    /// 根据配置做动态绑定，可通用执行注册功能
    /// 这个函数必须在主线程调用
    /// </summary>
    /// <param name="account">游戏账户名</param>
    /// <param name="pwd">游戏密码</param>
    /// <param name="extra">额外绑定的参数</param>
    public static void Register(string channel, string account, string pwd, IDictionary<string, string> extra)
    {
        // Same defaults as Auth: an empty channel becomes DefaultAuthChannel, and a null extra
        // becomes an empty map.
        if (string.IsNullOrEmpty(channel))
        {
            channel = DefaultAuthChannel;
        }
        if (extra == null)
        {
            extra = new Dictionary<string, string>();
        }
        TelveNo.AddCommonParams(extra);

        if (platform != null)
        {
            platform.Register(channel, account, pwd, extra);
        }
    }

    public static void QuitGame()
    {
        if (platform != null)
        {
            platform.QuitGame();
        }
    }

    /// <summary>
    /// 打开论坛
    /// </summary>
    public static void ShowBBS()
    {
        if (platform != null)
        {
            platform.ShowBBS();
        }
    }

    /// <summary>
    /// 打开游戏主页
    /// </summary>
    public static void ShowHomepage()
    {
        if (platform != null)
        {
            platform.ShowHomepage();
        }
    }

    /// <summary>
    /// 取得平台相关的开关值
    /// </summary>
    /// <param name="key">键值</param>
    /// <returns>"true"或"1"为true，其他均为false</returns>
    public static bool GetOnOff(string key)
    {
        // The comparison ignores case, so "TRUE", "true" and "1" give true, while "yes", "0" or a
        // missing key give false. It reads config, so Awake must have run first.
        return Toolkit.GetValue(config, key, string.Empty).Equals("true", System.StringComparison.OrdinalIgnoreCase) || Toolkit.GetValue(config, key, string.Empty).Equals("1", System.StringComparison.OrdinalIgnoreCase);
    }

    public static bool IsSupportAuth(string channel)
    {
        return AllAuthChannel.Contains(channel);
    }

    public void OnRecvInitResult(object args)
    {
        Debug.Log("OnRecvInitResult:" + args);
        // The init result is only logged. Any result, even a failure, marks init as finished.
        IsInitFinished = true;
    }

    public void OnRecvRegistResult(object args)
    {
        Debug.Log("OnRecvRegistResult:" + args);
        NotifyEvent(doRegisterResult, args);
    }

    public void OnRecvAuthResult(object args)
    {
        Debug.Log("OnRecvAuthResult:" + args);
        NotifyEvent(doAuthResult, args);
    }

    public void OnRecvLogout(object args)
    {
        Debug.Log("OnRecvLogout:" + args);
        NotifyEvent(doLogout, args);
    }

    protected void NotifyEvent(OnPlatformResult e, object args)
    {
        IDictionary<string, string> retMap = null;
        // A result arrives either as a map, from the Notify helpers, or as a string that is parsed
        // as JSON. Any other type throws InvalidCastException at the string cast.
        if (args is IDictionary<string, string>)
        {
            retMap = args as IDictionary<string, string>;
        }
        else
        {
            retMap = JsonToDictionary.ToDictoryary((string)args);
        }

        int status = 0;
        // TryParse leaves status at 0 when parsing fails, so status is set to -1 explicitly. For
        // example, "0" gives 0, while "ok" or a missing key gives -1.
        if (!retMap.ContainsKey("status") || !int.TryParse(retMap["status"], out status))
        {
            status = -1;
        }
        // Subscribers are called even when status is -1. With no subscribers the result is dropped
        // after logging.
        if (e != null)
        {
            e(status, retMap);
        }
    }

    /// <summary>
    /// Invokes the public method named by the pair's key on the loaded implementation, passing the
    /// pair's value as its single argument. Arguments that are not a KeyValuePair are ignored, and
    /// an unknown method name does nothing. A platform must be loaded, because this lookup runs
    /// before the try block.
    /// </summary>
    public void CommonNativeCall(object args)
    {
        if (!(args is KeyValuePair<string, string>))
        {
            return;
        }
        KeyValuePair<string, string> pair = (KeyValuePair<string, string>)args;

        System.Type t = platform.GetType();
        System.Reflection.MethodInfo m = t.GetMethod(pair.Key);
        try
        {
            if (m != null)
            {
                // An exception thrown inside the target arrives wrapped in
                // TargetInvocationException, and a method whose parameters do not fit a single
                // string throws ArgumentException. Both are logged and not rethrown.
                m.Invoke(platform, new object[] { pair.Value });
            }
        }
        catch (System.Exception ex)
        {
            Debug.LogError("CommonNativeCall: method=" + pair.Key + ", args=" + pair.Value + " failed");
            Debug.LogException(ex);
        }
    }
}
