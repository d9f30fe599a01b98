/*
 * Recharge shop window. Open loads the prefab through FullScreenUICtr and places it under the
 * full-screen hard point. Start then fills the grid with one button for each item that
 * PurchaseSupport.GetPurchaseItem returns, labelled with the item's name and its price plus
 * currency. Clicking a button passes that item, together with the current server id and the user's
 * account, to PurchaseSupport.Purchase.
 */
using System.Collections.Generic;
using UnityEngine;
using Logic;

/// <summary>
/// 充值商店界面：列出 sdk/purchase.csv 里当前语言、默认渠道的商品，点一个就交给 PurchaseSupport 去充值；
/// 充值到账由服务器通知（charge_vip 等），这里不加任何东西
/// </summary>
public class AppstoreUI : MonoBehaviour
{
    public UIGrid grid;
    public GameObject itemPrefab;
    public GameObject closeBtn;

    public static void Open()
    {
        FullScreenUICtr.Open("prefabs/Appstore/AppstoreUI", delegate(GameObject prefab)
        {
            GameObjectLoader.Instantiate(prefab, FullScreenHardPoint.instance.transform);
        });
    }

    void Start()
    {
        foreach (PurchaseItem item in PurchaseSupport.GetPurchaseItem())
        {
            // A copy is taken for each pass of the loop and captured, so each button's handler
            // buys its own item.
            PurchaseItem one = item;
            GameObject go = GameObjectLoader.InstantiateLayer(itemPrefab, grid.transform);
            go.SetActive(true);
            go.name = item.purchaseID;
            U3DUtil.FindChild(go, "Name").GetComponent<UILabel>().text = item.name;
            U3DUtil.FindChild(go, "Price").GetComponent<UILabel>().text = item.price + " " + item.currency;
            go.GetComponent<CButton>().ClickHandler += delegate(GameObject sender) { Buy(one); };
        }
        grid.Reposition();
        // 关掉回到打开它的界面
        closeBtn.GetComponent<CButton>().ClickHandler += delegate { Destroy(gameObject); };
    }

    void Buy(PurchaseItem item)
    {
        PurchaseSupport.Purchase(item.channel, item.currency, ME.serverID.ToString(), ME.user.Query<string>("account"),
            item.purchaseID, item.name, item.desc, item.price, item.type, item.amount, null);
    }
}
