/*
 * Pops up a list of level stages for the final-match view, plus one extra entry for the player's
 * own stage. Show reuses a live popup, or downloads the prefab and instantiates it under the Model
 * object. Clicking an entry passes the chosen stage to CrossWarFinalMatch and destroys the popup.
 * An entry's position in itemList maps it to LevelStageList, and the extra entry sits one past the
 * end.
 */
using System;
using System.Collections.Generic;

using Logic;

using UnityEngine;

public class CrossWarLevelStageList : MonoBehaviour
{
    public static CrossWarLevelStageList instance;

    public GameObject itemPrefabs;
    public CButton closeBtn;
    public UIGrid   grid;
    private List<string> LevelStageList = new List<string>();
    private List<GameObject> itemList = new List<GameObject>();
    void Awake()
    {
        Scheduler.Call(new Scheduler.SafeCallFunc(()=>
        {
            instance = this;
            closeBtn.ClickHandler += delegate(GameObject sender)
            {
                GameObject.Destroy(gameObject);
            };
        }));
    }

    public static void Show(List<string> lvStageList)
    {
        // An empty list opens nothing.
        if (lvStageList.Count==0)
            return;
        if (instance!=null)
        {
            instance.LevelStageList = lvStageList;
            instance.InitLevelStageList(lvStageList);
        }
        else
        {
            ResourceCtr.DownLoad("prefabs/CrossWar/ui_CrossLevelStageList", delegate(UnityEngine.Object ob)
            {
                GameObject model = GameObject.Find("Model");
                // Without a Model object in the scene the popup is not created.
                if (null == model)
                {
                    return;
                }
                
                GameObject G = GameObjectLoader.InstantiateLayer(ob as GameObject, model.transform);
                
                instance.LevelStageList = lvStageList;
                instance.InitLevelStageList(lvStageList);
            }, ResourceCtr.PRIORITY.HIGHT, 300);
        }
    }

    public void InitLevelStageList(List<string> lvStageList)
    {
        foreach (GameObject oldItem in itemList)
        {
            // Detached first because Destroy only takes effect at the end of the frame, and the
            // grid repositioned below would still count the old items.
            oldItem.transform.parent = null;
            GameObject.Destroy(oldItem);
        }
        itemList.Clear();
        foreach (string stage in lvStageList)
        {
            GameObject scrollItem = GameObjectLoader.InstantiateLayer(itemPrefabs, grid.transform);
            itemList.Add(scrollItem);
            scrollItem.SetActive(true);
            scrollItem.GetComponent<CButton>().ClickHandler += OnClickItem;
            U3DUtil.FindChild(scrollItem, "Name").GetComponent<UILabel>().text = "[ffc75a]" + stage;
        }
        GameObject scrollItem2 = GameObjectLoader.InstantiateLayer(itemPrefabs, grid.transform);
        itemList.Add(scrollItem2);
        scrollItem2.SetActive(true);
        scrollItem2.GetComponent<CButton>().ClickHandler += OnClickItem;
        // Without own team info the extra entry is grayed and its collider disabled, so it cannot
        // be clicked.
        if (CrossWarM.GetMyTeamInfo().Count==0)
        {
            GrayCtr.StartGray(scrollItem2);
            scrollItem2.GetComponent<BoxCollider>().enabled = false;
        }

        U3DUtil.FindChild(scrollItem2, "Name").GetComponent<UILabel>().text = "[ffc75a]"+L.CrossWarLevelStageList_1;
        grid.Reposition();
    }

    private void OnClickItem(GameObject sender)
    {
        int index = itemList.IndexOf(sender);
        if (null!=CrossWarFinalMatch.singleton)
        {
            // Example: with stages [A, B], index 0 and 1 pick A and B, and index 2, the extra
            // entry, picks the stage derived from the user's level.
            if (index < LevelStageList.Count)
                CrossWarFinalMatch.singleton.ChangeLevelStage(LevelStageList[index]);
            else
            {
                string levelStage = CrossWarM.GetSafeLevelStage(ME.user.QueryAttrib("level"));
                CrossWarFinalMatch.singleton.ChangeLevelStage(levelStage);
            }
                
        }
        GameObject.Destroy(gameObject);
    }
}
