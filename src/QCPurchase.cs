/*
 * Opens a recharge page built from RechargeURL and the order's app ID, server ID and account, or
 * reports status -1 when RechargeURL is not configured.
 */
using System.Collections.Generic;
using UnityEngine;

public class QCPurchase : NativePurchase
{
    public void NativePurchase(string args)
    {
        if (!PurchaseSupport.config.ContainsKey("RechargeURL"))
        {
            IDictionary<string, string> map = ToDictoryary(args);
            map.Add("status", "-1");
            map.Add("message", "支付未开放");
            NotifyPurchaseResult(map);
            return;
        }

        IDictionary<string, string> recvMap = ToDictoryary(args);
        // 充值页面地址，由SDK提供
        string accountURL = string.Format(PurchaseSupport.config["RechargeURL"], recvMap["appID"], recvMap["serverID"], recvMap["account"]);
        if (Application.isWebPlayer)
        {
            Application.ExternalEval(string.Format("window.open('{0}')", accountURL));
        }
        else
        {
            Application.OpenURL(accountURL);
        }
    }
}
