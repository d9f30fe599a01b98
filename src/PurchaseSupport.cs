/*
 * Loads the product catalogue and a configured purchase implementation, and routes purchase
 * requests and their results. Start reads the "Purchase" section of TelveNo.config, groups every
 * row of the purchase CSV by country and then by channel, and creates the named AbstractPurchase
 * subclass by reflection. It hands that subclass the coroutine and native-call handles before
 * calling Init. Purchase fills in defaults and forwards to the implementation. The result comes
 * back through OnRecvPurchaseResult, which parses it and raises doPurchaseResult. The lookup
 * methods read the catalogue and fall back to the first country and the first channel when none is
 * given.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class PurchaseItem
{
    public string country;
    public string channel;
    public string purchaseID;
    public string name;
    public string desc;
    public string currency;
    public float price;
    public int type;
    public int amount;

    /// <summary>
    /// CSV columns map to fields by name, except that "purchase_id" fills purchaseID. Price, type
    /// and amount are parsed, so a non-numeric cell throws FormatException, and that aborts loading
    /// in Start.
    /// </summary>
    public static PurchaseItem CreateByDic(IDictionary<string, string> map)
    {
        return new PurchaseItem
        {
            country = Toolkit.GetValue(map, "country", "zh_cn"),
            channel = Toolkit.GetValue(map, "channel", "def"),
            purchaseID = Toolkit.GetValue(map, "purchase_id", "sku1"),
            name = Toolkit.GetValue(map, "name", string.Empty),
            desc = Toolkit.GetValue(map, "desc", string.Empty),
            currency = Toolkit.GetValue(map, "currency", "CNY"),
            price = float.Parse(Toolkit.GetValue(map, "price", "0")),
            type = int.Parse(Toolkit.GetValue(map, "type", "0")),
            amount = int.Parse(Toolkit.GetValue(map, "amount", "0"))
        };
    }
}

/// <summary>
/// IAP支持类
/// </summary>
public class PurchaseSupport : MonoBehaviour
{
    /// <summary>
    /// 商品配置文件地址
    /// </summary>
    public const string CFG_PATH = "sdk/purchase.csv";

    /// <summary>
    /// 具体的IAP实现对象
    /// </summary>
    private static AbstractPurchase iapSupport = null;

    public delegate void OnPurchaseResult(int status, IDictionary<string, string> args);
    /// <summary>
    /// 充值结果回调
    /// </summary>
    public static event OnPurchaseResult doPurchaseResult;

    /// <summary>
    /// 提供自定义实现时，可根据该值决定是否打开自定义充值界面
    /// </summary>
    public static bool NeedShowIAPStore { get; private set; }

    /// <summary>
    /// 充值配置
    /// </summary>
    public static Dictionary<string, string> config { get; private set; }

    /// <summary>
    /// 所有充值渠道
    /// </summary>
    public static List<string> AllPurchaseChannel { get; private set; }

    /// <summary>
    /// 所有的商品信息按国家语言和渠道分类存储
    /// </summary>
    private static Dictionary<string, Dictionary<string, List<PurchaseItem>>> AllPurchaseItem { get; set; }

    /// <summary>
    /// 默认的充值渠道
    /// </summary>
    public static string DefaultPurchaseChannel
    {
        get
        {
            if (AllPurchaseChannel.Count > 0)
            {
                return AllPurchaseChannel[0];
            }
            return "qc";
        }
    }

    void Start()
    {
        // The implementation is static. Once one has been created, later instances return at once
        // and keep the existing config and catalogue.
        if (iapSupport != null)
        {
            return;
        }
        try
        {
            config = Toolkit.GetValue(TelveNo.config, "Purchase", new Dictionary<string, string>());
            NeedShowIAPStore = GetOnOff("NeedShowIAPStore");
            AllPurchaseChannel = new List<string>(Toolkit.GetValue(config, "PurchasePlatform", string.Empty).Split(new char[]{','}, System.StringSplitOptions.RemoveEmptyEntries));

            //初始化已有商品ID
            List<Dictionary<string, string>> allPItems = ConfigUtil.ReadWholeCsvWithTitle(ConfigUtil.GetStreamingAssetsPath(CFG_PATH));
            //country｜channel｜PItem
            Dictionary<string, Dictionary<string, List<PurchaseItem>>> map = new Dictionary<string, Dictionary<string, List<PurchaseItem>>>();
            // For example, rows (zh_cn, def, sku1) and (zh_cn, def, sku2) end up as one list of
            // two items under map["zh_cn"]["def"], in file order.
            foreach (Dictionary<string, string> item in allPItems)
            {
                PurchaseItem pitem = PurchaseItem.CreateByDic(item);
                if (!map.ContainsKey(pitem.country))
                {
                    map.Add(pitem.country, new Dictionary<string, List<PurchaseItem>>());
                }
                if (!map[pitem.country].ContainsKey(pitem.channel))
                {
                    map[pitem.country].Add(pitem.channel, new List<PurchaseItem>());
                }
                map[pitem.country][pitem.channel].Add(pitem);
            }
            // This is assigned only after every row has parsed. A bad row leaves AllPurchaseItem
            // null, and the lookup methods below then throw.
            AllPurchaseItem = map;


            string IAPName = Toolkit.GetValue(config, "Purchase", string.Empty);
            // Without a resolvable class name, the catalogue and switches are still loaded, but
            // Purchase drops every request.
            if (string.IsNullOrEmpty(IAPName) || Toolkit.FindType(IAPName) is System.Type == false)
            {
                //如果不存在IAP Impl，则什么都不做
                return;
            }
            // CreateInstance needs a public parameterless constructor. A type that is not an
            // AbstractPurchase leaves iapSupport null.
            iapSupport = Toolkit.FindType(IAPName).Assembly.CreateInstance(IAPName) as AbstractPurchase;
            if (iapSupport == null)
            {
                return;
            }
            Debug.Log("load IAP:" + Toolkit.FindType(IAPName).FullName);
            // Both handles are assigned before Init, which may already make a native call, as
            // NativePurchase.Init does.
            iapSupport.coroutineHandle = StartCoroutine;
            iapSupport.nativeCallHandle = TelveNo.CommonNativeCall;
            iapSupport.Init();
        }
        catch (System.Exception ex)
        {
            Debug.LogError("Load IAP Type failed");
            Debug.LogException(ex);
        }
    }

    /// <summary>
    /// 打开某个渠道的充值界面
    /// </summary>
    /// <param name="channel">充值渠道</param>
    public static void Purchase(string channel, string currency, string serverID, string account, string purchaseID, string name, string desc, float price, int type, int count, IDictionary<string, string> extra)
    {
        // An empty channel becomes DefaultPurchaseChannel and a null extra becomes an empty map.
        // With no implementation loaded, the request is dropped and no result event fires.
        if (string.IsNullOrEmpty(channel))
        {
            channel = DefaultPurchaseChannel;
        }
        if (extra == null)
        {
            extra = new Dictionary<string, string>();
        }
        TelveNo.AddCommonParams(extra);

        if (iapSupport != null)
        {
            iapSupport.Purchase(channel, currency, serverID, account, purchaseID, name, desc, price, type, count, extra);
        }
    }

    public static bool IsSupportPurchase(string channel)
    {
        return AllPurchaseChannel.Contains(channel);
    }

    /// <summary>
    /// Its name matches the message sent by AbstractPurchase.NotifyPurchaseResult.
    /// </summary>
    public void OnRecvPurchaseResult(object args)
    {
        NotifyEvent(doPurchaseResult, args);
    }

    /// <summary>
    /// 获取游戏中设置的所有支持充值的国家语言
    /// </summary>
    /// <returns></returns>
    public static IList<string> GetSupportCountry()
    {
        // Returns a new list of keys, so callers cannot change the catalogue through it. The
        // lookups below take its first entry as the default country.
        return new List<string>(AllPurchaseItem.Keys);
    }

    /// <summary>
    /// 根据语言取得该语言下配置的渠道
    /// 默认取当前语言
    /// </summary>
    /// <param name="country">需提供国家语言标识</param>
    /// <returns></returns>
    public static IList<string> GetChannelInCountry(string country = null)
    {
        // The empty check comes before the [0] index, which would otherwise throw
        // ArgumentOutOfRangeException. An unknown country yields an empty list.
        if (AllPurchaseItem.Count == 0)
        {
            return new List<string>();
        }
        if (country == null)
        {
            country = GetSupportCountry()[0];
        }
        if (AllPurchaseItem.ContainsKey(country) && !Toolkit.IsNullOrEmpty(AllPurchaseItem[country]))
        {
            return new List<string>(AllPurchaseItem[country].Keys);
        }
        return new List<string>();
    }

    /// <summary>
    /// 获取某个语言某个渠道设置的商品类型
    /// 默认取当前语言
    /// </summary>
    /// <param name="country">需提供国家语言标识</param>
    /// <param name="channel">需提供渠道信息</param>
    /// <returns></returns>
    public static IList<PurchaseItem> GetPurchaseItem(string country = null, string channel = null)
    {
        if (AllPurchaseItem.Count == 0)
        {
            return new List<PurchaseItem>();
        }
        if (country == null)
        {
            country = GetSupportCountry()[0];
        }

        if (!AllPurchaseItem.ContainsKey(country) || Toolkit.IsNullOrEmpty(AllPurchaseItem[country]))
        {
            return new List<PurchaseItem>();
        }
        if (channel == null)
        {
            // This index is reached only after the country was found with a non-empty channel map,
            // so the list has at least one entry.
            channel = GetChannelInCountry(country)[0];
        }

        if (!AllPurchaseItem[country].ContainsKey(channel) || Toolkit.IsNullOrEmpty(AllPurchaseItem[country][channel]))
        {
            return new List<PurchaseItem>();
        }

        // Returns the stored list itself rather than a copy, so changes made by the caller alter
        // the catalogue.
        return AllPurchaseItem[country][channel];
    }

    /// <summary>
    /// 根据数量和货币类型获取其余数据
    /// </summary>
    /// <returns></returns>
    public static PurchaseItem FindPurchaseItem(int amount, int type, float price, string country = null, string channel = null)
    {
        IList<PurchaseItem> list = GetPurchaseItem(country, channel);
        foreach (PurchaseItem item in list)
        {
            // All three values must match exactly, with float equality on price. A price of 6
            // matches a CSV cell of "6" or "6.0". The first match in file order is returned, or
            // null if nothing matches.
            if (item.type == type && item.price == price && item.amount == amount)
            {
                return item;
            }
        }
        return null;
    }

    /// <summary>
    /// 取得IAP相关的开关值
    /// </summary>
    /// <param name="key">键值</param>
    /// <returns>"true"或"1"为true，其他均为false</returns>
    public static bool GetOnOff(string key)
    {
        // Same rule as PlatformSupport.GetOnOff, but read from the purchase config: "true" in any
        // case or "1" gives true.
        string value = Toolkit.GetValue(config, key, string.Empty);
        return value.Equals("true", System.StringComparison.OrdinalIgnoreCase) || value.Equals("1", System.StringComparison.OrdinalIgnoreCase);
    }

    protected void NotifyEvent(OnPurchaseResult e, object args)
    {
        IDictionary<string, string> retMap = null;
        if (args is IDictionary<string, string>)
        {
            retMap = args as IDictionary<string, string>;
        }
        else
        {
            retMap = JsonToDictionary.ToDictoryary((string)args);
        }

        int status = 0;
        // TryParse sets status to 0 on failure, so a missing or non-integer status is set to -1
        // explicitly.
        if (!retMap.ContainsKey("status") || !int.TryParse(retMap["status"], out status))
        {
            status = -1;
        }
        if (e != null)
        {
            e(status, retMap);
        }
    }

    public void CommonNativeCall(object args)
    {
        if (!(args is KeyValuePair<string, string>))
        {
            return;
        }
        KeyValuePair<string, string> pair = (KeyValuePair<string, string>)args;
        // The lookup is inside the try block, so a call made with no implementation loaded is
        // logged as a NullReferenceException instead of propagating.
        try
        {
            System.Type t = iapSupport.GetType();
            System.Reflection.MethodInfo m = t.GetMethod(pair.Key);
            if (m != null)
            {
                m.Invoke(iapSupport, new object[] { pair.Value });
            }
        }
        catch (System.Exception ex)
        {
            Debug.LogError("CommonNativeCall: method=" + pair.Key + ", args=" + pair.Value + " failed");
            Debug.LogException(ex);
        }
    }
}
