/*
 * Backs one slot in the draw screen: it caches its icon, selection marker and level label, shows
 * the book stored at its index, and keeps a single static selectedItem across all slots.
 * UpdateData compares the new book id with skillID to move the selection: a slot that gains a book
 * selects itself, and one that loses it hands selection to the nearest filled slot to its left.
 * Every selection change reports back through SkillBookLottery.singleton.ShowSkillBookInfo.
 */
using Logic;

public class SkillBookLotteryItem : UnityEngine.MonoBehaviour
{

    UnityEngine.GameObject icon, selectedOb;
    UnityEngine.Texture emptyIcon;
	public int index, skillID;
	UnityEngine.GameObject level;

    /// <summary>
    /// Only one slot is selected at a time; SetSelected swaps it.
    /// </summary>
    public static SkillBookLotteryItem selectedItem;
    void Awake()
    {
        Scheduler.Call(() =>
                            {
                                icon = U3DUtil.FindChild(gameObject, "Icon");
                                selectedOb = U3DUtil.FindChild(gameObject, "Selected");
                                level = U3DUtil.FindChild(gameObject, "Level");
                                // The icon texture present at startup is kept to restore empty
                                // slots.
                                emptyIcon = icon.GetComponent<UITexture>().mainTexture;
                            });
		
    }

	void OnClick(){
    	SetSelected(true);
    }

    public void SetData(int index)
    {
        this.index = index;
        UpdateData();
    }

    public void UpdateData()
    {
        if (level != null)
        {
            level.gameObject.SetActive(false);
        }
        
        var id = SkillShopM.GetSkillBookID(index);
        if (id == 0)
        {
            icon.GetComponent<UITexture>().mainTexture = emptyIcon;
        }
        else
        {
            int id2 = id;
            var iconName = SkillM.GetSkillBookIcon(id);
            ResourceCtr.DownLoad(TextureLoader.GetItemIconTexture(iconName), (ob) =>
            {
                if (id2 == id)
                {
                    if (icon != null)
                    {
                        icon.GetComponent<UITexture>().mainTexture = ob as UnityEngine.Texture;
                    }
                }
            });
            var newLevel = SkillShopM.GetSkillBookLevel(index);
            if (level != null)
            {
                if (newLevel > 0)
                {
                    var label = level.GetComponent<UILabel>();
                    if (label != null)
                    {
						// Levels are one-based, so level 1 reads entry 0 of both the description
						// and color tables; the color string goes before the text.
						string levelDesc = SkillShopM.levelEnDesc[newLevel - 1];
                        levelDesc = SkillShopM.skillBookColor[newLevel - 1] + levelDesc;
						label.text = levelDesc;
						label.gameObject.SetActive(true);
                    }
                }
            }
        }

        if (skillID != id)
        {
            if (id == 0)
            {
                //寻找左边最近的有技能书的格子
                var count = SkillBookLottery.singleton.books.Count;
                // Scans leftwards with wraparound: index 0 with 6 slots checks 5, 4, 3, 2, 1.
                for (int i = 1; i < count; i++)
                {
                    var tempIndex = (index + count - i)%count;
                    if (SkillShopM.GetSkillBookID(tempIndex) > 0)
                    {
                        SkillBookLottery.singleton.books[tempIndex].GetComponent<SkillBookLotteryItem>().SetSelected(true);
                        break;
                    }
                }

                // If no filled slot took the selection, this slot refreshes the panel to its empty
                // state.
                if (selectedItem == this)
                {
                    SkillBookLottery.singleton.ShowSkillBookInfo(index);
                }
            }
            else
            {
                SetSelected(true);
            }
        }
        // Stored after the comparison so the next update can detect a change.
        skillID = id;
    }

    public void SetSelected(bool selected)
    {
        if (selected)
        {
            // The previous slot is deselected first, which also refreshes the panel for it before
            // this slot's refresh overwrites it.
            if (selectedItem != null)
            {
                selectedItem.SetSelected(false);
            }
            selectedItem = this;
        }
        selectedOb.SetActive(selected);
        SkillBookLottery.singleton.ShowSkillBookInfo(index);
    }
}
