using System;
using System.Linq;
using Logic;
using UnityEngine;
using Xunit;

// Recharging: the recharge dialog's confirm opens the store, whose items come from sdk/purchase.csv; buying goes to
// the configured purchase (NativePurchase), the native store never answers and nothing is granted
public class PurchaseTests : IDisposable
{
    /// <summary>
    /// The logged-in user comes from BagTests, and its session ends when this test is disposed.
    /// </summary>
    readonly BagTests bag = new BagTests();

    public void Dispose() { bag.Dispose(); }

    [Fact]
    public void TheStoreListsThePurchaseItemsAndABuyGoesToTheNativeStoreUnpaid()
    {
        MenuFactory.ShowRechargeDialog();
        // A condition that is never true just runs the given number of frames, here so the dialog
        // can finish opening.
        Program.RunUntil(() => false, 2);
        U3DUtil.FindChildDeep(MenuFactory.dialog, "confirmButton").SendMessage("OnClick");
        AppstoreUI store = null;
        Assert.True(Program.RunUntil(() => (store = UnityEngine.Object.FindObjectOfType<AppstoreUI>()) != null, 100));
        Program.RunUntil(() => false, 2);
        // Inactive grid children are skipped, so only the listed items are compared, in their
        // order.
        Assert.Equal(new[] { "gem60", "gem300" }, store.grid.transform.Cast<Transform>().Where(t => t.gameObject.activeSelf).Select(t => t.name).ToArray());

        int gem = ME.user.QueryGem();
        store.grid.transform.Find("gem300").SendMessage("OnClick");
        Program.RunUntil(() => false, 20);
        // Native calls are recorded as text, and the last NativePurchase eval carries the purchase
        // request.
        string call = AndroidJavaObject.calls.Last(c => c.Contains(".eval(NativePurchase,"));
        Assert.Contains("\"purchaseID\":\"gem300\"", call);
        Assert.Contains("\"account\":\"bagger\"", call);
        // With no answer from the native store, the gem count must stay the same.
        Assert.Equal(gem, ME.user.QueryGem());

        // its close leaves it, and the black mask behind it goes
        store.closeBtn.SendMessage("OnClick");
        // The destroyed store compares equal to null, and only the mask stays under the hard
        // point.
        Assert.True(Program.RunUntil(() => store == null && FullScreenHardPoint.instance.transform.childCount == 1, 100));
        Program.RunUntil(() => false, 2);
        Assert.False(FullScreenHardPoint.instance.transform.Find("Mask").gameObject.activeSelf);
    }
}
