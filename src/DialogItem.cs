/*
 * Displays one choice row of the dialog. ShowItem stores the menu entry, writes its name and, a
 * frame later, sizes the click collider. Pressing highlights the row. A click runs ItemSelected,
 * which clears Dialog.items, hides the menu for close entries, opens the screen named by type_ex
 * and passes the entry to MenuM.SelectMenuItem.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class DialogItem : MonoBehaviour
{
    public BoxCollider bc;
    public UILabel stOb;
    public GameObject selectedOb;

    /// <summary>
    /// Holds an empty mapping until ShowItem replaces it.
    /// </summary>
    private Logic.LPC.LPCValue itemArg = Logic.LPC.LPCValueFactory.CreateMapping();
    void Awake()
    {
        selectedOb.SetActive(false);
    }
    void OnPress(bool pressed)
    {
        if (pressed)
        {
            selectedOb.SetActive(true);
        }
        else
        {
            selectedOb.SetActive(false);
        }
    }
    void OnClick()
    {
        selectedOb.SetActive(true);

        ItemSelected();
    }

    public void ShowItem(Logic.LPC.LPCValue item, int index)
    {
        gameObject.SetActive(true);
        selectedOb.SetActive(false);

        itemArg = item;
        stOb.text = "[d9d9d9]" + itemArg.AsMapping["name"].AsString;
        Coroutine.DispatchService(ShowItem(index), gameObject);
    }
    IEnumerator ShowItem(int index)
    {
        // wait for the first show to adjust the UILable height 
        yield return null;
        // The collider follows the label's y, which is final only after one frame.
        SetColliderSize();
        // for adjust the item's pressed event's click area
        yield return null;
    }
    void SetColliderSize()
    {
        // A fixed 1024 by 21 box centred at x 435 makes the whole row width clickable.
        Vector3 newPos = new Vector3(435, stOb.transform.localPosition.y, 0);
        bc.center = newPos;
        Vector3 newSize = new Vector3(1024, 21, 0.1f);
        bc.size = newSize;
    }
    private void ItemSelected()
    {
        // After this clear, Dialog.Show and OnDestroy no longer see these rows.
        Dialog.items.Clear();

        if (itemArg.AsMapping["type"].AsString == "close")
        {
            MenuFactory.HideMenu();
        }
        // An entry without type_ex gives an empty string and matches no case, so only
        // SelectMenuItem runs.
        switch (Logic.Dbase.ExpressQuery("type_ex", itemArg.AsMapping, string.Empty))
        {
            case "recruit": // populate pets...
                UIManager.InitPetRecruit();
                break;
            case "bank_exchange":
                UIManager.InitBankExchange();
                break;
            case "evocation":
                UIManager.InitEvocation();
                break;
            case "ios_shop":
                UIManager.InitMysticalShop();
                break;
            case "gang":
                UIManager.InitGroup();
                break;
            case "tournament":
                UIManager.InitTournament();
                break;
            case "god_kingdom":
                UIManager.InitGodKingdom();
                break;
            case "top":
                UIManager.InitRank();
                break;
            case "enchant":
                UIManager.InitEnchant();
                break;
        }

        Logic.MenuM.SelectMenuItem(itemArg);
    }
}
