/*
 * The skill-book shop screen: it pages through the book types from SkillShopM, six per page, into
 * reused SkillBookShopItem slots and shows the user's learn points in a shared info panel. A book
 * whose floor is at least 2 is listed only when SkillShopM.CanExpand allows floor - 2. The ti
 * field holds the tick of the last purchase so SkillBookShopItem can throttle repeated buying. A
 * change to "skill_learn_point" resets ti to 0.
 */
using UnityEngine;
using Logic;
using System.Collections.Generic;
using System;

public class SkillBookShop : MonoBehaviour
{
    // 页尺寸，使用6个位置
    const int PAGE_SIZE = 6;

    public GameObject preBtn;
    public GameObject nextBtn;
    public UILabel pageLabel;

    public UIGrid grid;
    public GameObject bookItem;

    public Texture returnBtn;
    public Texture skillBookIcon;
    public UITexture halfIcon;

    private List<IRow> bookTypes = new List<IRow>();
    private List<SkillBookShopItem> skillItems = new List<SkillBookShopItem>();

    public static SkillBookShop singleton;
    [HideInInspector]
    public ScrollInfoPanel infoPanel;


    /// <summary>
    /// Page count, e.g. 13 book types give (13 - 1) / 6 + 1 = 3 pages, reduced by one when
    /// SkillShopM.CanExpand(0) is false.
    /// </summary>
    public int totolPage;
    private int currPage;

    private void Awake()
    {
        Scheduler.Call(new Scheduler.SafeCallFunc(() =>
        {
            // Shop slots reach the info panel and the purchase tick through this static field.
            singleton = this;

            GameObject pre = ResourceLoader<GameObject, DefaultParser>.RawObject("prefabs/InfoPanel");
            GameObject go = GameObjectLoader.InstantiateLayer(pre, transform.FindChild("Panel"));
            infoPanel = go.GetComponent<ScrollInfoPanel>();

            // return button
            infoPanel.AddButton(returnBtn, delegate(int index)
            {
                WorldMapControl.Show();
            });

            //技能点余额显示
            infoPanel.AddAttribInfo("skill_learn_point", skillBookIcon);

            ResourceCtr.DownLoad("Textures/monsterHalfIcon/monsterhalficon_30003", delegate(UnityEngine.Object ob)
                {
                    if (null == halfIcon)
                        return;

                    halfIcon.mainTexture = ob as Texture;
                    halfIcon.alpha = 1;
                }
            , ResourceCtr.PRIORITY.NORMAL, 0);
            bookTypes = SkillShopM.GetSkillBookTypes();
            //生成预设实体
            for (int i = 0; i < PAGE_SIZE; i++)
            {
                GameObject item = GameObjectLoader.InstantiateLayer(bookItem, grid.transform);
                item.SetActive(true);
                item.name = i.ToString();
                skillItems.Add(item.AddComponent<SkillBookShopItem>());
            }
            grid.Reposition();

            totolPage = (bookTypes.Count - 1) / PAGE_SIZE + 1;
            if (!SkillShopM.CanExpand(0))
            {
                totolPage--;
            }

            UpdateBooks(currPage);

            preBtn.GetComponent<CButton>().ClickHandler += PageDown;
            nextBtn.GetComponent<CButton>().ClickHandler += PageUp;

            // Resetting ti to 0 lifts the purchase throttle as soon as the learn-point balance
            // changes.
            Logic.ME.user.dbase.RegisterTriggerField(gameObject.GetInstanceID().ToString(), new[] { "skill_learn_point" }, new Task((object para, object[] list) =>
            {
                ti = 0;
            }));
        }));
    }

    private void OnDestroy()
    {
        Scheduler.Call(new Scheduler.SafeCallFunc(() =>
        {
            Logic.ME.user.dbase.RemoveTriggerField(gameObject.GetInstanceID().ToString());
        }));
    }

    /// <summary>
    /// Shows the zero-based page as one-based, e.g. page 1 of 3 shows "2/3" and covers rows 6 to
    /// 11. Slots past the list end, and books whose floor is not yet open, are given null and
    /// hidden.
    /// </summary>
    private void UpdateBooks(int page)
    {
        pageLabel.text = string.Format("{0}/{1}", page + 1, totolPage);

        int s = page * PAGE_SIZE;
        for (int i = 0; i < PAGE_SIZE; i++)
        {
            if (bookTypes.Count > s + i)
            {
                IRow rowValues = bookTypes[s + i];
                if (rowValues.Query<int>("floor") < 2 || SkillShopM.CanExpand(rowValues.Query<int>("floor") - 2))
                {
                    skillItems[i].SetData(rowValues);
                }
                else
                {
                    skillItems[i].SetData(null);
                }
            }
            else
            {
                skillItems[i].SetData(null);
            }
        }
    }

    /// <summary>
    /// Previous-page button; going back from the first page wraps to the last.
    /// </summary>
    private void PageDown(GameObject sender)
    {
        currPage--;
        if (currPage < 0)
        {
            currPage = totolPage - 1;
        }
        UpdateBooks(currPage);
    }


    /// <summary>
    /// Next-page button; going past the last page wraps to the first.
    /// </summary>
    private void PageUp(GameObject sender)
    {
        currPage++;
        if (currPage >= totolPage)
        {
            currPage = 0;
        }
        UpdateBooks(currPage);
    }

    /// <summary>
    /// Redraws the current page for callers outside this class.
    /// </summary>
    public void AutoUpdateBooks()
    {
        UpdateBooks(currPage);
    }

    public int ti = 0;
}
