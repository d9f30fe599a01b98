/*
 * Builds and stores the instance raffle preferences: eight toggle items whose on/off state is kept
 * in PlayerPrefs under keys made of the user's name and the item index. Awake defers setup through
 * Scheduler.Call, adding an info panel, a title, and return and confirm buttons. Confirm writes
 * each child item's selected flag to PlayerPrefs. Both buttons hide this panel and show the
 * sibling InstanceRaffleUI. CreateSettingContents rebuilds the items from those stored values, and
 * the static readers GetCurGambleSetting and GetCurSellSetting read the same keys directly.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class InstanceRaffleSetting : MonoBehaviour
{
    /// <summary>
    /// Values stored per item; PlayerPrefs.GetInt returns 0 for a missing key, the same as isFalse.
    /// </summary>
    const int isTrue = 1;
    const int isFalse = 0;

    public RaffleSettingItem itemPrefab;

    public Texture returnIcon;
    public Texture confirmIcon;
    public Texture titleIcon;

    public GameObject bgParent;

    /// <summary>
    /// Points at the latest instance once its deferred Awake setup has run.
    /// </summary>
    public static InstanceRaffleSetting setting;

    private RaffleSettingItem[] items;
    public List<RaffleSettingItem> childObjects = new List<RaffleSettingItem>();
 
    private ScrollInfoPanel info;

    void Awake()
    {
        Scheduler.Call(delegate()
        {
            setting = this;

            GameObject contentRes = ResourceLoader<GameObject, DefaultParser>.RawObject("prefabs/InfoPanel");
            GameObject contentObj = GameObjectLoader.InstantiateLayer(contentRes, this.transform);
            this.info = contentObj.GetComponent<ScrollInfoPanel>();
            info.UpdateText(new List<string> {
                "[ffc75a]" + L.InstanceRaffleSetting_1,
                "[d9d9d9]" + L.InstanceRaffleSetting_2
            });

            GameObject titleRes = ResourceLoader<GameObject, DefaultParser>.RawObject("prefabs/Title");
            GameObject titleObj = GameObjectLoader.InstantiateLayer(titleRes, this.transform);
            CommonTitle ct = titleObj.GetComponent<CommonTitle>();
            ct.SetTitle(titleIcon, L.InstanceRaffleSetting_3, L.InstanceRaffleSetting_4);

            info.AddButton(returnIcon, delegate(int index)
            {
                this.gameObject.SetActive(false);
                this.transform.parent.FindChild("InstanceRaffleUI").gameObject.SetActive(true);
            });

            info.AddButton(confirmIcon, delegate(int index)
            {
                // Collects the items again at confirm time, since CreateSettingContents may have
                // replaced the children since Start.
                items = GetComponentsInChildren<RaffleSettingItem>();
                if (items != null && items.Length > 0)
                {
                    for (int i = 0; i < items.Length; i++)
                    {
                        if (!String.IsNullOrEmpty(items[i].itemId))
                        {
                            // An unselected item only overwrites a key that already exists, so an
                            // item never stored keeps no key.
                            if (!items[i].selected)
                            {
                                // if has key and value == false (do not indicate this item)
                                if (PlayerPrefs.HasKey(items[i].itemId))
                                {
                                    PlayerPrefs.SetInt(items[i].itemId, isFalse);
                                }
                            }
                            else
                            {
                                PlayerPrefs.SetInt(items[i].itemId, isTrue);
                            }
                        }
                    }
                }
                this.gameObject.SetActive(false);
                this.transform.parent.FindChild("InstanceRaffleUI").gameObject.SetActive(true);
            });
        });
    }

    void Start()
    {
        items = GetComponentsInChildren<RaffleSettingItem>();
    }

    public void CreateSettingContents()
    {
        UIGrid grid1 = U3DUtil.FindChildDeep(gameObject, "Grid1").GetComponent<UIGrid>();
        UIGrid grid2 = U3DUtil.FindChildDeep(gameObject, "Grid2").GetComponent<UIGrid>();
        ClearList();
        // Highest index left enabled: an instance_gamble attribute of 3 gives 5, so items 6 and 7
        // get a disabled box.
        int instanceGamble = 2 + Logic.ME.user.QueryAttrib("instance_gamble");

        for (int i = 0; i < 8; i++)
        {
            RaffleSettingItem item = null;
            // Indices 0 and 1 go to Grid1 as independent toggles; 2 to 7 go to Grid2 marked mutex,
            // matching the ranges the two static readers scan.
            if (i < 2)
            {
                item = NGUITools.AddChild(grid1.gameObject, this.itemPrefab.gameObject).GetComponent<RaffleSettingItem>();
                item.isMutex = false;
            }
            else
            {
                item = NGUITools.AddChild(grid2.gameObject, this.itemPrefab.gameObject).GetComponent<RaffleSettingItem>();
                item.isMutex = true;
            }
            item.itemId = string.Format("{0}_{1}", Logic.ME.user.GetName(), i.ToString());
            if (i > instanceGamble)
                item.box.isEnable = false;
                
            // A stored 1 turns the item on and a missing key turns it off; a stored 0 calls SetGo
            // neither way, leaving the prefab's default.
            if (PlayerPrefs.HasKey(item.itemId))
            {
                if (PlayerPrefs.GetInt(item.itemId) == isTrue)
                {
                    item.SetGo(true);
                }
            }
            else
            {
                item.SetGo(false);
            }

            this.childObjects.Add(item);
        }

        grid1.repositionNow = true;
        grid2.repositionNow = true;
    }

    public static int GetCurGambleSetting()
    {
        // Returns the first index from 2 to 7 stored as 1, or -1 if none is; it reads PlayerPrefs
        // directly, so it works while the panel is closed.
        for (int i = 2; i <= 7; i++)
        {
            string itemId = string.Format("{0}_{1}", Logic.ME.user.GetName(), i.ToString());
            if (PlayerPrefs.GetInt(itemId) == isTrue)
            {
                return i;
            }
        }
        return -1;
    }

    public static List<int> GetCurSellSetting()
    {
        List<int> curSell = new List<int>();
        // Collects whichever of indices 0 and 1 are stored as 1; the list is empty when neither
        // is.
        for (int i = 0; i <= 1; i++)
        {
            string itemId = string.Format("{0}_{1}", Logic.ME.user.GetName(), i.ToString());
            if (PlayerPrefs.GetInt(itemId) == isTrue)
            {
                curSell.Add(i);
            }
        }
        return curSell;
    }

    void ClearList()
    {
        // Removes items from an earlier CreateSettingContents call so repeated calls don't stack
        // duplicates.
        for (int i = 0; i < this.childObjects.Count; i++)
        {
            UnityEngine.Object.Destroy((this.childObjects[i]).gameObject);
        }
        this.childObjects.Clear();
    }
}
