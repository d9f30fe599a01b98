/*
 * One slot in a group shop grid, showing an item's icon, name and price by its index. The static
 * selectdItem keeps one slot highlighted at a time. A click shows the item's description in
 * GroupShop's info panel. The buy button first selects the slot, then checks stock and gang money
 * before asking for confirmation and sending the purchase.
 */
using Logic;
using UnityEngine;

public class GroupShopItem : MonoBehaviour
{
    public UITexture icon;
    public CButton buyBtn;
    public UILabel money;
    public UISprite image;
    public GameObject itemOb;
    public int index;
    public UISprite emptyIcon;
    public UILabel nameLabel;

    public Texture emptyTex;
    public GameObject selecetOb;
    public static GroupShopItem selectdItem;

    void Awake()
    {
        Scheduler.Call(delegate
                       {
                           // The icon's starting texture is saved as the placeholder that SetData
                           // restores before each download.
                           emptyTex = icon.mainTexture;
                           selecetOb.SetActive(false);
                           buyBtn.ClickHandler += BuyItem;
                       });
    }

    public void SetSelectd(bool selected)
    {
        selecetOb.SetActive(selected);
    }

    private void OnClick()
    {
        var info = new System.Collections.Generic.List<string>();
        // For an empty or hidden slot the list stays empty, so the info panel is cleared.
        if (itemOb != null && itemOb.activeSelf)
        {
            info = GroupM.GetShopItemDesc(index);
        }

        GroupShop.singleton.infoPanel.UpdateText(info);

        if (selectdItem != null)
        {
            selectdItem.SetSelectd(false);
        }

        selectdItem = this;
        SetSelectd(true);
    }

    private void BuyItem(GameObject sender)
    {
        OnClick();
        // A count at or above the total means sold out; for example, 5 of 5 bought shows the first
        // alert.
        if (GroupM.GetShopItemCount(index) >= GroupM.GetShopItemTotal(index))
        {
            App.alart.Show(L.GroupShopItem_1);
            return;
        }

        if (GroupM.GetShopItemPrice(index) > ME.user.QueryAttrib("gang_money"))
        {
            App.alart.Show(L.GroupShopItem_2);
            return;
        }

        MenuFactory.ShowBoolDialog(string.Empty,
            GroupM.GetShopDialogDesc(index),
            delegate
            {
                // The config row is looked up only when the purchase is confirmed; if the row is
                // missing, nothing is sent.
                var data = GameConfig_gang_stall.FindById(index);
                if (data == null) return;
                var propertyID = data.Query<string>("property");
                Operation.CmdGroupShop.Go(propertyID);
            });
    }

    public void SetData()
    {
        SetEmpty(false);
        // The placeholder shows until the download finishes, and the callback checks icon in case
        // the slot has been destroyed by then.
        icon.mainTexture = emptyTex;
        var iconName = GroupM.GetShopItemIcon(index);
        ResourceCtr.DownLoad(TextureLoader.GetItemIconTexture(iconName),
            delegate(UnityEngine.Object texture)
            {
                if (icon != null)
                {
                    icon.mainTexture = texture as Texture;
                }
            });
        nameLabel.color = ColorHex.GetColor(0xffc75au);
        nameLabel.text = GroupM.GetShopItemName(index);
        money.text = GroupM.GetShopItemPrice(index).ToString();
    }

    public void SetEmpty(bool empty)
    {
        // An empty slot hides the item, greys the background and shows the empty icon.
        itemOb.SetActive(!empty);
        image.color = empty ? Color.gray : Color.white;
        emptyIcon.gameObject.SetActive(empty);
    }
}
