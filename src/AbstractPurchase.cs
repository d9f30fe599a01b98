using System.Collections.Generic;

public abstract class AbstractPurchase : IAddition
{
    /// <summary>
    /// PurchaseSupport.Start calls this only after coroutineHandle and nativeCallHandle are set, so
    /// an implementation may start coroutines or native calls here.
    /// </summary>
    public abstract void Init();

    /// <summary>
    /// 执行充值操作
    /// 在该函数中要调用NotifyPurchaseResult
    /// </summary>
    /// <param name="channel">支付渠道</param>
    /// <param name="currency">支付货币类型，分为real和virtual两种</param>
    /// <param name="serverID">服务器ID</param>
    /// <param name="account">充值账户</param>
    /// <param name="purchaseID">商品ID</param>
    /// <param name="name">商品名称</param>
    /// <param name="desc">商品描述</param>
    /// <param name="price">商品价格</param>
    /// <param name="type">货币类型</param>
    /// <param name="count">游戏内可用货币数量</param>
    /// <param name="extra">附加参数</param>
    public abstract void Purchase(string channel, string currency, string serverID, string account, string purchaseID, string name, string desc, float price, int type, int count, IDictionary<string, string> extra);

    /// <summary>
    /// The message name is the one PurchaseSupport.OnRecvPurchaseResult handles, so the two names
    /// must stay identical.
    /// </summary>
    protected void NotifyPurchaseResult(IDictionary<string, string> args)
    {
        SendMessage("OnRecvPurchaseResult", args);
    }
}
