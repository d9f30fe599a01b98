/*
 * Shows a dialog that lists the jigsaw sets for one activity type, lets the player pick one, and
 * then opens the jigsaw screen for it. The static Show loads the dialog prefab under the object
 * named Model and calls ShowSelectItems, which lays out one JigsawSelectItem clone per data row.
 * The chosen row is read later from the static JigsawSelectItem.selectedItem. The static isShowing
 * flag is raised by Show and lowered in OnDestroy, and singleton points at the latest dialog so
 * items can write the selected name into selectName.
 */
using System;
using System.Collections.Generic;
using Logic;
using UnityEngine;

public class JigsawActivityDialog : MonoBehaviour
{
    public CButton closeBtn;
    public CButton cancelBtn;
    public CButton confirmBtn;
    public UILabel tips;
	public UILabel desc;
    public UILabel selectName;
    public UITexture tipsIcon;
    public GameObject itemOb;
    public Transform panel;
    public static bool isShowing = false;
    public static JigsawActivityDialog singleton;
    /// <summary>
    /// Upper bound on the rows the layout supports; firstPos holds one starting x offset per
    /// possible row count, so its length must match this value.
    /// </summary>
    private int MAX_ITEM_NUM = 5;
    private int[] firstPos = new int[5] { 0, -55, -110, -165, -220 };
    public JigsawActivityType activityType;

    void Awake()
    {
        Scheduler.Call(() =>
        {
            singleton = this;
            closeBtn.ClickHandler += (GameObject sender) =>
            {
                Destroy(gameObject);
            };
            cancelBtn.ClickHandler += (GameObject sender) =>
            {
                Destroy(gameObject);
            };
            confirmBtn.ClickHandler += this.ConfirmClick;
            if (null != tips) tips.text = L.JigsawActivityDialog_2;
            if (null != desc) desc.text = L.JigsawActivityDialog_3;

        });
    }

    /// <summary>
    /// isShowing is set before the asynchronous load starts, so it already reads true while the
    /// prefab is still downloading.
    /// </summary>
    public static void Show(JigsawActivityType style)
    {
        isShowing = true;
        ResourceCtr.DownLoad("prefabs/dialog/ui_JigsawActivityDialog", (UnityEngine.Object prefab) =>
        {
            GameObject obj = GameObjectLoader.InstantiateLayer(prefab as GameObject, GameObject.Find("Model").transform);
            JigsawActivityDialog comp = obj.GetComponent<JigsawActivityDialog>();
            comp.ShowSelectItems(style);
        }, ResourceCtr.PRIORITY.HIGHT, 300);
    }

    /// <summary>
    /// The icon is hidden by zero alpha until the texture arrives, and the callback checks tipsIcon
    /// because the dialog may be gone by then. Any style not listed leaves id empty, so the path
    /// ends with the bare prefix.
    /// </summary>
    private void ShowTipsIcon(JigsawActivityType style)
    {
        string id = string.Empty;
        if (style == JigsawActivityType.GangMedal)
        {
            id = "31011";
        }
        else if (style == JigsawActivityType.Tournament)
        {
            id = "31008";
        }
        else if (style == JigsawActivityType.CrossWar || style == JigsawActivityType.Qualify)
        {
            id = "31008";
        }
        else if (style == JigsawActivityType.WorldCup)
        {
            id = "31008";
        }
        tipsIcon.alpha = 0;
        ResourceCtr.DownLoad("Textures/monsterHalfIcon/monsterhalficon_" + id, (UnityEngine.Object ob) =>
        {
            if (null != tipsIcon)
            {
                tipsIcon.mainTexture = ob as Texture;
                tipsIcon.alpha = 1;
            }
        }, ResourceCtr.PRIORITY.NORMAL);
    }

    public void ShowSelectItems(JigsawActivityType style)
    {
        ShowTipsIcon(style);
        activityType = style;
        List<IRow> dataList = JigsawM.GetActivityJigsawData(style);
        // Rows are ordered by their sort column ascending; when sort is equal, a row with the
        // larger suit compares as greater.
        dataList.Sort(delegate(IRow x, IRow y)
        {
            if (x.Query<int>("sort") > y.Query<int>("sort")) return 1;
            else if (x.Query<int>("sort") < y.Query<int>("sort")) return -1;
            else
            {
                if (x.Query<int>("suit") > y.Query<int>("suit")) return 1;
                else return 0;
            }
        });
        // Nothing is laid out for an empty list or for more rows than firstPos can place.
        if (null == dataList || dataList.Count == 0 || dataList.Count > MAX_ITEM_NUM)
        {
            return;
        }
        Vector3 orginPos = itemOb.transform.localPosition;
        int count = dataList.Count;
        for (int i = 0; i < count; i++)
        {
            GameObject go = GameObjectLoader.InstantiateLayer(itemOb, panel);
            IRow item = dataList[i];
            if (null != go)
            {
                go.SetActive(true);
                // Spacing widens as the row count drops: diff is 5 per missing row, and each step
                // is 110 + 2·diff. With 3 rows diff is 10, the start is firstPos[2] − 10 = −120
                // and the step is 130, giving x = −120, 10, 140. With 5 rows diff is 0 and x runs
                // from −220 to 220 in steps of 110.
                int diff = (count - MAX_ITEM_NUM) * -5;
                go.transform.localPosition = new Vector3(firstPos[count - 1] - diff + (110 + 2 * diff) * i, orginPos.y, orginPos.z);
                if (item != null)
                {
                    // The template's clone gets its item component at runtime, and each item fills
                    // its own label and icon from the row.
                    go.AddComponent<JigsawSelectItem>().SetData(item);
                }
            }
        }
    }

    /// <summary>
    /// A selected item is required; without one a message is shown and the dialog stays open.
    /// Otherwise the jigsaw screen is opened through the full-screen controller when its anchor
    /// exists, or else loaded under the object found by name. Either way the dialog destroys itself
    /// once the load has been requested.
    /// </summary>
    private void ConfirmClick(GameObject sender)
    {
        if (null == JigsawSelectItem.selectedItem)
        {
            MessageM.ShowMessage(L.JigsawActivityDialog_4);
            return;
        }
        if (null != FullScreenHardPoint.instance)
        {
            FullScreenUICtr.Open("prefabs/Jigsaw/Jigsaw", new FullScreenUICtr.OpenFunc((GameObject prefab) =>
            {
                GameObject parObj = FullScreenHardPoint.instance.gameObject;
                if (null == parObj)
                {
                    return;
                }
                GameObject jigsawObj = GameObjectLoader.Instantiate(prefab, parObj.transform);
                if (null != jigsawObj)
                {
                    if (null != jigsawObj.GetComponent<JigsawUI>())
                    {
                        jigsawObj.GetComponent<JigsawUI>().ShowActivityJigsaw(activityType, JigsawSelectItem.selectedItem.suitId);
                    }
                }
            }));
        }
        else
        {
            ResourceCtr.DownLoad("prefabs/Jigsaw/Jigsaw", (UnityEngine.Object prefab) =>
            {
                GameObject obj = GameObject.Find("新界面");
                if (null == obj) return;
                GameObject ui = GameObjectLoader.InstantiateLayer(prefab as GameObject, obj.transform);

                if (null != ui)
                {
                    if (null != ui.GetComponent<JigsawUI>())
                    {
                        ui.GetComponent<JigsawUI>().ShowActivityJigsaw(activityType, JigsawSelectItem.selectedItem.suitId);
                    }

                }
            }, ResourceCtr.PRIORITY.HIGHT);
        }

        Destroy(gameObject);
    }

    void OnDestroy()
    {
        Scheduler.Call(() =>
        {
            isShowing = false;
        });
    }
}
