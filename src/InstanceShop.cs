/*
 * Builds and runs the festival exchange shop screen. Awake sets the title and portrait, creates a
 * shared info panel with attribute counters and three buttons, and hooks the exchange-list message
 * so server updates rebuild the grid. Start fills the grid from the list cached in ShopM, or asks
 * the server for it and lets the hook fill the grid later, and starts a once-per-second countdown.
 * The static singleton and its infoPanel are read by the item cells, so Awake's setup must have
 * run before any cell is clicked.
 */
using UnityEngine;
using System.Collections.Generic;
using Logic;
using ItemLib;
using DataTable;
using Logic.LPC;

public class InstanceShop : MonoBehaviour
{
    /// <summary>
    /// Set inside Awake's scheduled callback, so it holds the most recently woken shop;
    /// InstanceShopItem reads it to reach infoPanel.
    /// </summary>
    public static InstanceShop singleton;
    [HideInInspector]
    public ScrollInfoPanel infoPanel;
    public UIDraggablePanel dragPanel;
    public Texture returnIcon;
    /// <summary>
    /// Searched by texture name against ActivityM.GetFestChipIcon(); when no name matches, the chip
    /// counter is left off the panel.
    /// </summary>
    public List<Texture> chipIcons;
    public Texture gemIcon;
    public Texture chargeIcon;
    public Texture infoIcon;
    public UILabel title;
    public int imageID = -1;
    public UILabel labTime;
    /// <summary>
    /// Cells created by the latest ShowShopList; destroyed and cleared on each rebuild.
    /// </summary>
    private List<GameObject> items = new List<GameObject>();

    public UITexture image;
    public UIGrid grid;
    public GameObject shopItem;

    private void Awake()
    {
        Scheduler.Call(delegate()
        {
            singleton = this;
            title.text = string.Format(L.InstanceShop_1, "[ffc75a]", ActivityM.GetFestChipName());

            ResourceCtr.DownLoad(
                "Textures/monsterHalfIcon/monsterhalficon_" + imageID,
                delegate(Object ob)
                {
                    // The texture arrives asynchronously and the screen may be destroyed by then,
                    // so nothing is written in that case.
                    if (this.image == null)
                        return;
                    this.image.mainTexture = ob as Texture;
                });

            GameObject panel = ResourceLoader<GameObject, DefaultParser>.RawObject("prefabs/InfoPanel");
            GameObject panelIns = GameObjectLoader.InstantiateLayer(panel, transform);
            infoPanel = panelIns.GetComponent<ScrollInfoPanel>();
            GameObject bg = ResourceLoader<GameObject, DefaultParser>.RawObject("prefabs/Background");
            // The background goes under the child named Panel, not under the root.
            GameObjectLoader.InstantiateLayer(bg, transform.FindChild("Panel"));
            Texture chipIcon = null;
            foreach (Texture tex in chipIcons)
            {
                if (tex.name == ActivityM.GetFestChipIcon())
                {
                    chipIcon = tex;
                    break;
                }
            }
            if (chipIcon != null)
                infoPanel.AddAttribInfo("ac_ins_chip", chipIcon);
            infoPanel.AddAttribInfo("gem", gemIcon);
            // The order of the AddButton calls sets the indices: return is 0, charge is 1 and info
            // is 2. EnableButton(2, ...) here and in InstanceShopItem.OnClick relies on that
            // order.
            infoPanel.AddButton(returnIcon, delegate(int index)
            {
                Destroy(gameObject);
            });
            infoPanel.AddButton(chargeIcon, delegate(int index)
            {
                VipUI.Charge();
            });
            //开启信息展示按钮
            infoPanel.AddButton(infoIcon, delegate(int index)
            {
                // Uses the cell that was clicked last. The button stays disabled until a cell
                // whose entry contains a pet enables it.
                InstanceShopItemView.Show(InstanceShopItem.selectdItem.id);
            });
            //关闭信息展示按钮
            infoPanel.EnableButton(2, false, false);
            // Keyed by this object's instance ID so that OnDestroy removes exactly this hook. Each
            // notification rebuilds the grid from its payload.
            MsgM.RegisterDoneHook("MSG_NOTIFY_EXCHANGE_LIST", gameObject.GetInstanceID().ToString(), delegate(string cmd, LPCValue para)
            {
                ShowShopList(para);
            });
        });
    }

    /// <summary>
    /// Static, so every shop instance shares it. It holds the mask child that SetSelectedOb last
    /// turned on.
    /// </summary>
    static GameObject lastSelectOb = null;

    void SetSelectedOb(GameObject sender)
    {
        if (lastSelectOb != null)
        {
            lastSelectOb.SetActive(false);
        }
        // The previous overlay is hidden first, so only the 遮罩 child of the latest sender stays
        // visible.
        lastSelectOb = U3DUtil.FindChild(sender, "遮罩");
        lastSelectOb.SetActive(true);
    }

    // Use this for initialization
    void Start()
    {
        Scheduler.Call(delegate()
        {
            ShowShop();
            // Runs at once and then every second until UpdateFestivalTime cancels it.
            InvokeRepeating("UpdateFestivalTime", 0f, 1);
        });
    }

    private void OnDestroy()
    {
        Scheduler.Call(delegate()
        {
            MsgM.RemoveDoneHook("MSG_NOTIFY_EXCHANGE_LIST", gameObject.GetInstanceID().ToString());
            // Clears ShopM.newItems on close, so cells built after this no longer show the new
            // flag for those IDs.
            if (ShopM.newItems != null)
                ShopM.newItems.Clear();
        });
    }

    public void ShowShop()
    {
        // A null cache sends a server request. The grid is then filled when
        // MSG_NOTIFY_EXCHANGE_LIST reaches the hook registered in Awake.
        if (ShopM.GetInsGoodsList() == null)
        {
            Operation.CmdGetExchangeList.Go();
        }
        else
        {
            ShowShopList(ShopM.GetInsGoodsList()); 
        }

    }

    void ShowShopList(LPCValue info)
    {
        // Payloads that are not a mapping, or that lack exchange_list, leave the current grid
        // untouched.
        if (info == null || !info.IsMapping) return;

        if (info.AsMapping["exchange_list"] == null)
            return;

        LPCValue goodsList = info.AsMapping["exchange_list"];

        foreach (GameObject old in items)
        {
            if (old == null) continue;
            // Destroy only takes effect at the end of the frame. Detaching first keeps the old
            // cells out of grid.Reposition below.
            old.transform.parent = null;
            Destroy(old);
        }
        items.Clear();

        // Walks the list backwards, so cells are created from last to first, but each keeps its
        // original array index. For example, three entries create cells for indices 2, 1 and 0 in
        // that order.
        for (int i = goodsList.AsArray.Count - 1;i >= 0; i--)
        {
            GameObject item = GameObjectLoader.InstantiateLayer(shopItem, grid.transform);
            if (item == null) continue;

            LPCValue data = goodsList.AsArray[i];
            item.SetActive(true);
            InstanceShopItem insItem = item.GetComponent<InstanceShopItem>();

            insItem.SetData(data);

            insItem.index = i;
            items.Add(item);
        }
        // Lays out the new children, then scrolls the drag panel back to its start.
        grid.Reposition();
        if (dragPanel != null)
            dragPanel.ResetPosition();
    }

    void UpdateFestivalTime()
    {
        if (labTime == null)
        {
            return;
        }
        // An end time of 0 shows a fixed text with no countdown, and the repeating call keeps
        // running.
        if(ActivityM.festivalActivityEndTime == 0)
        {
            labTime.text = L.JigsawUI_6;
            return;
        }
        if (InstanceM.isFestivalActivity())
        {
            // During the festival activity, the span passed to GetTimeSpan is the end time minus
            // jigsawRemainTime.
            System.TimeSpan span = GameUtil.GetTimeSpan(ActivityM.festivalActivityEndTime - ActivityM.jigsawRemainTime);
            // Picks the coarsest unit. A span of 1 day or more shows days and hours, for example 1
            // day 3 hours; under a day it shows hours and minutes; under an hour it shows minutes
            // and seconds. A span whose Seconds part is negative falls through to JigsawUI_10.
            if (span.Days >= 1)
            {
                labTime.text = string.Format(L.JigsawUI_7, span.Days, span.Hours);
            }
            else if (span.Hours >= 1)
            {
                labTime.text = string.Format(L.JigsawUI_8, span.Hours, span.Minutes);
            }
            else if (span.Seconds >= 0)
            {
                labTime.text = string.Format(L.JigsawUI_9, span.Minutes, span.Seconds);
            }
            else
            {
                labTime.text = L.JigsawUI_10;
            }
        }
        else if(InstanceM.isJigsawTime())
        {
            // In jigsaw time the end time alone is passed. This branch has no fallback text, so a
            // span with a negative Seconds part leaves the previous label.
            System.TimeSpan span = GameUtil.GetTimeSpan(ActivityM.festivalActivityEndTime);
            if (span.Days >= 1)
            {
                labTime.text = string.Format(L.InstanceShop_2, span.Days, span.Hours);
            }
            else if (span.Hours >= 1)
            {
                labTime.text = string.Format(L.InstanceShop_3, span.Hours, span.Minutes);
            }
            else if (span.Seconds >= 0)
            {
                labTime.text = string.Format(L.InstanceShop_4, span.Minutes, span.Seconds);
            }
        }
        else
        {
            // Outside both periods, the ended text is shown and the repeating call is cancelled;
            // this is the only branch that stops it.
            labTime.text = L.JigsawUI_10;
            CancelInvoke("UpdateFestivalTime");
        }
    }
}
