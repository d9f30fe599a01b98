/*
 * Starts a purchase by packing every argument, plus a generated order ID, into one string map and
 * handing it to the native side as JSON. When the purchase config holds a PrechargeURL, the order
 * is first posted to that server, and the server's reply replaces the order ID before the native
 * call. If the precharge request fails, returns empty text or throws, the purchase is reported
 * through NotifyPurchaseResult with status -1 and the native call is not made.
 */
using System.Collections;
using System.Collections.Generic;
using System;
using UnityEngine;

public class NativePurchase : AbstractPurchase
{
    public override void Init()
    {
        NativeCall("NativePurchaseInit", IAddition.ToJson(null));
    }

    public override void Purchase(string channel, string currency, string serverID, string account, string purchaseID, string name, string desc, float price, int type, int count, IDictionary<string, string> extra)
    {
        // The GUID string has its four hyphens removed below, which leaves a 32-character hex
        // order ID.
        string orderID = Guid.NewGuid().ToString();
        orderID = orderID.Replace("-", string.Empty);
        // The map is a copy, so the caller's extra map is left unchanged. Add throws
        // ArgumentException if extra already holds any key added below, such as "price" or
        // "orderID", and the copy constructor throws if extra is null.
        Dictionary<string, string> args = new Dictionary<string, string>(extra);
        args.Add("channel", channel);
        args.Add("currency", currency);
        args.Add("serverID", serverID);
        args.Add("account", account);
        args.Add("purchaseID", purchaseID);
        args.Add("name", name);
        args.Add("desc", desc);
        args.Add("price", price.ToString());
        args.Add("type", type.ToString());
        args.Add("count", count.ToString());
        args.Add("orderID", orderID);

        if (!PurchaseSupport.config.ContainsKey("PrechargeURL"))
        {
            NativeCall("NativePurchase", IAddition.ToJson(args));
        }
        else
        {
            StartCoroutine(PreCharge(args));
        }
    }

    IEnumerator PreCharge(IDictionary<string, string> map)
    {
        WWWForm formData = new WWWForm();
        // Form field names differ from the map keys: "channel" is posted as platform, "account" as
        // uid and "count" as amount.
        formData.AddField("platform", Toolkit.GetValue(map, "channel", string.Empty));
        formData.AddField("uid", Toolkit.GetValue(map, "account", string.Empty));
        formData.AddField("server_id", Toolkit.GetValue(map, "serverID", string.Empty));
        formData.AddField("currency", Toolkit.GetValue(map, "currency", string.Empty));
        formData.AddField("purchase_id", Toolkit.GetValue(map, "purchaseID", string.Empty));
        formData.AddField("price", Toolkit.GetValue(map, "price", string.Empty));
        formData.AddField("type", Toolkit.GetValue(map, "type", string.Empty));
        formData.AddField("amount", Toolkit.GetValue(map, "count", string.Empty));
        formData.AddField("order_id", Toolkit.GetValue(map, "orderID", string.Empty));
        using (WWW www = new WWW(PurchaseSupport.config["PrechargeURL"], formData))
        {

            // Polls once per frame until the request completes, so the request does not block the
            // frame.
            while (!www.isDone)
            {
                yield return null;
            }

            if (string.IsNullOrEmpty(www.error))
            {
                Debug.Log("获取Precharge OrderID成功：" + www.text);
                // 返回值为载荷数据
                try
                {
                    if (!string.IsNullOrEmpty(www.text))
                    {
                        // The trimmed response body replaces the locally generated order ID in the
                        // map that goes to the native call.
                        map["orderID"] = www.text.Trim();
                        //Call native
                        NativeCall("NativePurchase", IAddition.ToJson(map));
                        // yield break skips the failure report below. Every other path falls
                        // through to it: a request error, an empty body or an exception in this
                        // block.
                        yield break;
                    }
                }
                catch (Exception)
                {

                }
            }
            else
            {
                Debug.LogError("Precharge failed:" + www.error);
            }

            //Call Failed
            Dictionary<string, string> result = new Dictionary<string, string>();
            result.Add("status", "-1");
            NotifyPurchaseResult(result);
        }
    }
}
