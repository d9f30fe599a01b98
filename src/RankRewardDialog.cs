/*
 * A paged picker for rank rewards. Show stores the reward packages, the starting package and the
 * package id in static fields, instantiates the prefab and draws page 1. Items are collected from
 * the first package whose flag contains the start flag through the end of the list, three per
 * page. The arrows move between pages and switch sprites at the bounds. Confirm needs a
 * RankSelectItem selection and sends its item id with the package id when a credit reward is
 * available. The static singleton lets items write the chosen name into this dialog.
 */
using UnityEngine;
using System.Collections.Generic;
using Logic;
using Logic.LPC;
using static Logic.Operation;

public class RankRewardDialog : MonoBehaviour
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

    public static RankRewardDialog singleton;
    public GameObject leftArrow;
    public GameObject rightArrow;

    /// <summary>
    /// These are static, so every open dialog reads the values from the most recent Show.
    /// </summary>
    public static LPCValue packages;
    public static LPCValue startPackage;
    public static int selectPacket;
    static public bool isShowing = false;

    int MAX_ITEM_NUM = 3;
    int[] firstPos = new int[] { 0, -55, -110, -165, -220 };

	public List<GameObject> oldItems = new List<GameObject>();

    public int page = 1;

    public static void Show(LPCValue all, LPCValue selected, int packageId)
    {
        isShowing = true;
        GameObject preLoadTemp = ResourceLoader<GameObject, DefaultParser>.RawObject("prefabs/dialog/RankRewardDialog");
        GameObject temp = GameObjectLoader.InstantiateLayer(preLoadTemp, GameObject.Find("Model").transform);
        RankRewardDialog newFrame = temp.GetComponent<RankRewardDialog>();
	    packages = all;
        startPackage = selected;
        selectPacket = packageId;
        // The page field starts at 1, so this draws the first page.
        newFrame.SetArrowStatus(newFrame.page);
        newFrame.UpdateRewards();
    }

    void Awake()
    {
        Scheduler.Call(delegate
        {
            singleton = this;
            // Close and cancel both destroy the dialog without sending anything.
            closeBtn.ClickHandler += delegate(GameObject sender)
            {
                Destroy(gameObject);
            };

            cancelBtn.ClickHandler += delegate(GameObject sender)
            {
                Destroy(gameObject);
            };
            confirmBtn.ClickHandler += ConfirmClick;
            leftArrow.GetComponentInChildren<CButton>().ClickHandler += delegate(GameObject sender)
            {
                // The bounds checks keep page within 1 and CountMaxPage, so no empty page is
                // requested.
                if (page == 1) return;
                page--;
                SetArrowStatus(page);
                UpdateRewards();
            };
            rightArrow.GetComponentInChildren<CButton>().ClickHandler += delegate(GameObject sender)
            {
                if (page == CountMaxPage()) return;
                page++;
                SetArrowStatus(page);
                UpdateRewards();
            };
        });
    }

    void ShowTipsIcon(LPCValue pack)
    {
        string iconId = string.Empty;

        // The icon stays invisible until the download finishes. The callback checks tipsIcon
        // because the dialog may be destroyed by then.
        tipsIcon.alpha = 0;
        ResourceCtr.DownLoad("Textures/monsterHalfIcon/monsterhalficon_" + iconId, (ob) =>
        {
            if (tipsIcon != null)
            {
                tipsIcon.mainTexture = ob as Texture;
                tipsIcon.alpha = 1;
            }
        });
	}

    public void ShowSelectItems(LPCArray reward)
    {
        foreach (GameObject ob in oldItems)
        {
            // DestroyImmediate removes the old items before the new ones are created in the same
            // frame.
            DestroyImmediate(ob);
        }
        oldItems.Clear();

        int count = reward.Count;
        // An empty page leaves the panel cleared and the tips text unchanged.
        if (count <= 0)
            return;
        Vector3 trans = itemOb.transform.localPosition;
        if (selectPacket == 1)
            tips.text = L.CALC_CREDIT_REWARD_RANK1;
        if (selectPacket == 2)
            tips.text = L.CALC_CREDIT_REWARD_RANK2;
        if (selectPacket == 3)
            tips.text = L.CALC_CREDIT_REWARD_RANK3;

        for (int i = 0; i < reward.Count; i++)
        {
            LPCValue item = reward[i];
        
            GameObject obj = GameObjectLoader.InstantiateLayer(itemOb, panel);
            obj.SetActive(true);
            // This spreads the items and centres the row. For three items, num is 0 and x is -110,
            // 0, 110. For two items, num is 3 and x is -58, 58. For one item, x is -6.
            int num = (reward.Count - MAX_ITEM_NUM) * -3;
            obj.transform.localPosition = new Vector3(firstPos[reward.Count - 1] - num + (110 + 2 * num) * i, trans.y, trans.z);
            obj.AddComponent<RankSelectItem>().SetData(item);
            oldItems.Add(obj);
        }
    }

    void ConfirmClick(GameObject sender)
    {
        if (RankSelectItem.selectedItem == null)
        {
            MessageM.ShowMessage(L.RankRewardSelectWarn);
            return;
        }

        if (ActivityM.GetCreditRewardCount() > 0)
        {
            // The id comes from the selected item's data mapping and is sent together with
            // selectPacket.
            CmdGetShopPointBonus.Go(selectPacket, RankSelectItem.selectedItem.data.AsMapping["id"].AsInt);
        }
        // The dialog closes after a valid selection even when no credit reward is left and nothing
        // is sent.
        Destroy(gameObject);
    }
       
    public void SetArrowStatus(int page)
    {
        UISprite arrowLeft = leftArrow.GetComponent<UISprite>();
        if (arrowLeft != null)
        {
            // The left arrow uses one sprite on page 1 and the other on every later page. The
            // right arrow does the same for the last page.
            arrowLeft.spriteName = page == 1 ? "箭头（置灰）" : "箭头";
        }
        UISprite arrowRight = rightArrow.GetComponent<UISprite>();
        if (arrowRight != null)
        {
            arrowRight.spriteName = page == CountMaxPage() ? "箭头（置灰）" : "箭头";
        }
    }

    public int CountMaxPage()
    {
        // (n + 2) / 3 rounds n / 3 up, with at least one page. For example, 7 items give 3 pages
        // and 0 items give 1 page.
        return Mathf.Max(1, (GetRewardItemCount() + 2) / 3);
    }

    public void UpdateRewards()
    {
        ShowSelectItems(GetRewardItem(page));
    }

    public int GetRewardItemCount()
    {
        int count = packages.AsArray.Count;
        int i;
        LPCValue v = null;
        int waitCount = 0;
        string start;
        bool startOk = false;

        // Matching uses Contains, and once a package matches, it and every later package count.
        start = startPackage.AsMapping["flag"].AsString;
        for (i = 0; i < count; i++)
        {
            v = packages.AsArray[i];
            // Only the first match matters. After startOk is set, the flag is no longer checked.
            if (!startOk && (v != null) && v.AsMapping["flag"] != null)
            {
                if (v.AsMapping["flag"].AsString.Contains(start))
                    startOk = true;
            }

            if (startOk && v.AsMapping["items"] != null)
            {
                waitCount = waitCount + v.AsMapping["items"].AsArray.Count;
            }
        }
        return waitCount;
    }

    public LPCArray GetRewardItem(int page)
    {
        int count = packages.AsArray.Count;
        int i;
        LPCValue v = null;
        string start;
        bool startOk = false;

        int itemCount = 0;

        LPCArray waitItems = LPCValueFactory.CreateArray().AsArray;

        start = startPackage.AsMapping["flag"].AsString;
        for (i = 0; i < count; i++)
        {
            v = packages.AsArray[i];
            if (!startOk && (v != null) && v.AsMapping["flag"] != null)
            {
                if (v.AsMapping["flag"].AsString.Contains(start))
                    startOk = true;
            }

            if (startOk && v.AsMapping["items"] != null)
            {
                LPCArray SubItems = v.AsMapping["items"].AsArray;
                for (int j = 0; j < SubItems.Count; ++j)
                {
                    itemCount++;
                    // Earlier pages are skipped by the running count. On page 2, items 4 to 6 are
                    // taken.
                    if (itemCount > (page - 1) * this.MAX_ITEM_NUM)
                    {
                        waitItems.Add(SubItems[j]);
                        // Returns as soon as a page holds MAX_ITEM_NUM items.
                        if (waitItems.Count >= this.MAX_ITEM_NUM)
                            return waitItems;
                    }
                }
            }
        }
        return waitItems;
    }

    void OnDestroy()
    {
        // The isShowing reset goes through the Scheduler, like the setup in Awake.
        Scheduler.Call(delegate
        {
            isShowing = false;
        }); 
    }
}
