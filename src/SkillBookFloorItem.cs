/*
 * A floor slot on the expansion screen. SetData shows its label, expanded-or-not icon, lock and
 * claimed-bonus mark from SkillShopM state. Clicking makes it the single selected floor, clears
 * any selected book, and triggers SkillBookExpand.SelectFloorEvent.
 */
using UnityEngine;
using Logic;

public class SkillBookFloorItem : MonoBehaviour
{
    private UILabel floorName;
    private UILabel isGet;
    private UISprite icon;
    private UISprite locked;
    private GameObject selectedOb;
    private IRow data;

    public int index;
    public static SkillBookFloorItem selectedItem;

    private void Awake()
    {
        Scheduler.Call(new Scheduler.SafeCallFunc(() =>
        {
            floorName = U3DUtil.FindChildDeep(gameObject, "Name").GetComponent<UILabel>();
            icon = U3DUtil.FindChildDeep(gameObject, "Icon").GetComponent<UISprite>();
            selectedOb = U3DUtil.FindChildDeep(gameObject, "Selected");
            locked = U3DUtil.FindChildDeep(gameObject, "Locked").GetComponent<UISprite>();
            isGet = U3DUtil.FindChildDeep(gameObject, "IsGet").GetComponent<UILabel>();

            // Starts locked; SetData decides the final lock state.
            locked.gameObject.SetActive(true);

        }));
    }

    private void OnClick()
    {
        // Only floors with index above 5 can be refused a click, and then only when
        // SkillShopM.CanExpand is false.
        if (index > 5)
        {
            if (!SkillShopM.CanExpand(index))
                return;
        }

        SetSelected(true);

        SoundPlay.Play("ef_btn_011", false, false, SoundPlay.SoundPlayMode.INTERRUPT);
    }

    public void SetSelected(bool selected)
    {
        if (selected)
        {
            if (null != selectedItem)
            {
                selectedItem.SetSelected(false);
            }
            selectedItem = this;

            // The book deselect runs before SelectFloorEvent. That order matters because a
            // deselected book calls SelectBookEvent, which hides the expand buttons and overwrites
            // the text, and the floor refresh must come last to win.
            if (null != SkillBookExpandItem.selectedItem)
            {
                SkillBookExpandItem.selectedItem.SetSelected(false);
                SkillBookExpandItem.selectedItem = null;
            }

            SkillBookExpand.singleton.SelectFloorEvent();
        }

        selectedOb.SetActive(selected);

    }

    /// <summary>
    /// Stores the index as well, so the floorIndex property reads it. An index past the label table
    /// gets an empty name.
    /// </summary>
    public void SetData(int index)
    {
        var hasExpend = SkillShopM.HasExpand(index);
        var hasGetLayerBonus = SkillShopM.HasGetLayerBonus(index);
        this.index = index;

        var num = string.Empty;
        if (SkillBookExpand.SkillM_LAYER_NUM.Length > index)
        {
            num = SkillBookExpand.SkillM_LAYER_NUM[index];
        }
        floorName.text = num;

        if (null != icon)
        {
            icon.spriteName = hasExpend ? "tower" : "tower_gray";
        }

        var isOpen = SkillShopM.CanExpand(index);
        if (null != locked)
        {
            // The lock is shown only above index 5 and only while the floor cannot be expanded;
            // lower floors are never locked.
            if (index > 5)
            {
                locked.gameObject.SetActive(!isOpen);
            }
            else
            {
                locked.gameObject.SetActive(false);
            }
        }

        if (null != isGet)
        {
            isGet.gameObject.SetActive(hasGetLayerBonus);
            isGet.text = L.SkillBookExpand_12;
        }
    }
}
