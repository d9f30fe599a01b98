/*
 * Shows the pet preview for one shop exchange entry. Show collects the pet IDs from the entry's
 * extra_data into the static petIdList, then downloads the view prefab and instantiates it under
 * the object named Model. Start builds an info panel with a return button and loads a gift-pet
 * panel that receives the list. Show fills petIdList before the download starts, so the list is
 * ready when Start runs.
 */
using UnityEngine;
using Logic;
using Logic.LPC;
using System.Collections.Generic;
using DataTable;

public class InstanceShopItemView : MonoBehaviour
{
    [HideInInspector]
    public ScrollInfoPanel infoPanel;
    public Texture returnIcon;
    public static InstanceShopItemView instance;
    /// <summary>
    /// Hands the IDs from Show to Start; each Show call replaces the list.
    /// </summary>
    public static List<int> petIdList;

    PetActivityPet petPanel;

    static GameObject lastSelectOb = null;

    public static void Show(int itemId)
    {
        IRow element = GameConfig_ios_exchange.instance.FindByKey("id", itemId);

        LPCValue extraDataList = LPCRestoreString.RestoreFromString(element.Query<string>("extra_data"));

        petIdList = new List<int>();
        foreach (var item in extraDataList.AsArray.Values)
        {
            if (item.AsMapping.ContainsKey("pet"))
            {
                petIdList.Add(item.AsMapping["pet"].AsMapping["id"].AsInt);
            }
        }

        ResourceCtr.DownLoad("prefabs/instance/ui_InstanceShopItemView", delegate(Object prefab)
        {
            // Without a Model object nothing is shown, although petIdList has already been
            // replaced.
            GameObject parent = UnityEngine.GameObject.Find("Model");
            if(parent == null)
            {
                return;
            }
            GameObjectLoader.InstantiateLayer(prefab as GameObject, parent.transform);
        }, ResourceCtr.PRIORITY.HIGHT, 300);
    }

    void Start()
    {
        Scheduler.Call(delegate()
        {
            GameObject panel = ResourceLoader<GameObject, DefaultParser>.RawObject("prefabs/InfoPanel");
            GameObject panelIns = GameObjectLoader.InstantiateLayer(panel, transform);
            infoPanel = panelIns.GetComponent<ScrollInfoPanel>();
            GameObject bg = ResourceLoader<GameObject, DefaultParser>.RawObject("prefabs/Background");
            GameObject bgIns = GameObjectLoader.InstantiateLayer(bg, transform);
            // Placed at z 100 in this view's local space.
            bgIns.transform.localPosition = new Vector3(0f, 0f, 100f);

            infoPanel.AddButton(returnIcon, delegate(int index)
            {
                Destroy(gameObject);
            });

            ResourceCtr.DownLoad("prefabs/PetActivityGift/ui_GiftPet", delegate(Object prefab)
            {
                GameObject giftPet = GameObjectLoader.InstantiateLayer(prefab as GameObject, gameObject.transform);
                petPanel = giftPet.GetComponent<PetActivityPet>();
                // Passes this view's info panel together with the list that Show built.
                petPanel.SetInfopanelAndPets(infoPanel, petIdList);
            }, ResourceCtr.PRIORITY.HIGHT, 300);
        });
    }
}
