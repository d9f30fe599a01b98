/*
 * A shop slot for one book type. SetData fills its name, price and icon or hides the slot for a
 * null row. Clicking selects it and shows the book group's description in SkillBookShop's panel.
 * Its buy button checks inventory space, learn points, floor expansion and a purchase throttle
 * before sending the buy command by the book's name.
 */
using UnityEngine;
using Logic;
using System;

public class SkillBookShopItem : MonoBehaviour
{
    private UILabel typeName;
    private UILabel price;
    private UITexture icon;
    private GameObject panel;
    private GameObject selectedOb;

    private IRow data;

    public static SkillBookShopItem selectedItem;

    void Awake()
    {
        Scheduler.Call(new Scheduler.SafeCallFunc(() =>
        {
            typeName = U3DUtil.FindChildDeep(gameObject, "Name").GetComponent<UILabel>();
            icon = U3DUtil.FindChildDeep(gameObject, "Icon").GetComponent<UITexture>();
            price = U3DUtil.FindChildDeep(gameObject, "Price").GetComponent<UILabel>();
            panel = U3DUtil.FindChild(gameObject, "Panel");
            selectedOb = U3DUtil.FindChildDeep(gameObject, "Selected");

            GetComponentInChildren<CButton>().ClickHandler += BuyBook;
        }));
    }

    private void OnClick()
    {
        SetSelected(true);
        SoundPlay.Play("ef_btn_001", false, false, SoundPlay.SoundPlayMode.INTERRUPT);
    }

    /// <summary>
    /// Keeps one slot selected across the shop through the static field, deselecting the previous
    /// one first.
    /// </summary>
    public void SetSelected(bool selected)
    {
        if (selected)
        {
            if (null != selectedItem)
            {
                selectedItem.SetSelected(false);
            }
            selectedItem = this;
        }

        selectedOb.SetActive(selected);

        SkillBookShop.singleton.infoPanel.UpdateText(SkillShopM.GetSkillGroupDesc(data));
    }

    public void SetData(IRow row)
    {
        data = row;
        if (null == data)
        {
            panel.SetActive(false);
            return;
        }

        if (null != price)
        {
            price.text = ScriptM.Formula<int>("CALC_SKILL_BOOK_PRICE", new object[] { data.Query<int>("floor") }).ToString();
        }

        panel.SetActive(true);

        var floor = data.Query<int>("floor");
        // Books tied to floor 2 or higher are labeled with that floor's name, in one color tag
        // when the floor is expanded and another when not. Lower floors show the first two
        // characters of the row's name.
        if (floor >= 2)
        {
            typeName.text = string.Format("{0}{1}", SkillShopM.HasExpand(floor - 2) ? "[ffc75a]" : "[8e8e8e]", SkillBookExpand.SkillM_LAYER_NUM[floor - 2]);
        }
        else
        {
            typeName.text = data.Query<string>("name").Substring(0, 2);
        }

        var iconID = data.Query<int>("icon");
        // The icon is applied only if the slot still holds a row with the same icon id, so a late
        // download after paging is dropped.
        ResourceCtr.DownLoad("Textures/itemIcon/itemicon_" + iconID, delegate(UnityEngine.Object ob)
        {
            if (null != icon && null != data && data.Query<int>("icon") == iconID)
            {
                icon.mainTexture = ob as Texture;
            }
        }
        , ResourceCtr.PRIORITY.NORMAL, 0);
    }

    /// <summary>
    /// The slot is selected before any check, so the description shows even when the purchase is
    /// refused.
    /// </summary>
    private void BuyBook(GameObject sender)
    {
        SetSelected(true);

        if (null == data)
            return;

        // Needs one free container position before buying.
        string container_pos = ContainerM.GetFreePos(ME.user, 1);
        if (string.IsNullOrEmpty(container_pos))
        {
            App.alart.Show(L.SkillBookShop_1);
            return;
        }

        if (ME.user.QueryAttrib("skill_learn_point") < ScriptM.Formula<int>("CALC_SKILL_BOOK_PRICE", new object[] { data.Query<int>("floor") }))
        {
            MessageM.ShowMessage(L.SkillBookShop_2);
            return;
        }

        var floor = data.Query<int>("floor");
        if (floor >= 2 && !SkillShopM.HasExpand(floor - 2))
        {
            MessageM.ShowMessage(string.Format(L.SkillBookShop_3, SkillBookExpand.SkillM_LAYER_NUM[floor - 2]));
            return;
        }

        // Ignores the click when fewer than 5000 GameUtil.Tick units have passed since the last
        // purchase, unless the learn-point trigger has reset ti to 0.
        if (GameUtil.Tick - SkillBookShop.singleton.ti < 5000)
        {
            return;
        }
        SkillBookShop.singleton.ti = GameUtil.Tick;

        Logic.Operation.CmdBuySkillBook.Go(data.Query<string>("name"));
        SoundPlay.Play("ef_btn_029", false, false, SoundPlay.SoundPlayMode.INTERRUPT);
    }
}
