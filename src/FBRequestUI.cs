/*
 * Shows a Facebook invite screen with a grid of friend entries, a general invite button and a row
 * of reward items for the invite bonus. Awake creates the info panel and background, wires the
 * buttons and builds one empty entry per Facebook friend. It also registers a trigger on the
 * user's "fb_invite" field that refreshes the bonus button and every reward item. Start fills the
 * reward items from a script formula and starts a coroutine that fills each friend entry once that
 * friend's picture is available. Friend data, bonus counts and sent requests come from FriendM.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Logic;
using Logic.LPC;

public class FBRequestUI : MonoBehaviour {
    public GameObject friendItem;
    public UIGrid grid;
    public UIDraggablePanel draggablePanel;
    public CButton getBonusBtn;
    public CButton requestBtn;
    public Texture returnIcon;

    [HideInInspector]
    public ScrollInfoPanel infoPanel;

    /// <summary>
    /// Reward slots assigned in the editor; their position matches both the reward array and the
    /// bonus counts used by SetItemStatus.
    /// </summary>
    public List<GameObject> items = new List<GameObject>();
    private List<GameObject> friendItems = new List<GameObject>();

    private GameObject selectOb;

    private LPCValue rewardData;
	
	void Awake()
    {
        var prefab = ResourceLoader.RawObject("prefabs/InfoPanel");
        var obj = GameObjectLoader.InstantiateLayer(prefab, transform);
        infoPanel = obj.GetComponent<ScrollInfoPanel>();

        var panel = ResourceLoader.RawObject("prefabs/Background");
        GameObjectLoader.InstantiateLayer(panel, transform);

        infoPanel.AddButton(returnIcon, delegate(int index) {
            Destroy(gameObject);
        });

        getBonusBtn.ClickHandler += delegate(GameObject sender)
        {
            // A gray state doubles as the disabled flag, so clicks on a grayed button do nothing.
            if(GrayCtr.IsGray(getBonusBtn.gameObject))
            {
                return ;
            }
            Logic.Operation.CmdFbInviteFriendBonus.Go();
        };

        requestBtn.ClickHandler += delegate(GameObject sender)
        {
            if(GrayCtr.IsGray(sender))
            {
                return ;
            }
            FaceBookApi.AppRequest("${L:FBRequestUI_10}", "${L:FBRequestUI_11}", null, 
                delegate(object response) {
                    if(string.IsNullOrEmpty((string)response))
                    {
                        return ;
                    }
                });
        };
        InitFriendItems();

        
        SetBonusBtnStatus();
        // Keyed by this object's instance id; OnDestroy removes it with the same key.
        ME.user.dbase.RegisterTriggerField(gameObject.GetInstanceID().ToString(),new string[1] { "fb_invite" },
            new Task(delegate(object cmd,object[] para)
            {
                SetBonusBtnStatus();
                for(int i = 0;i<items.Count;++i)
                {
                    SetItemStatus(i);
                }
            })
        );
	}

    void Start()
    {
        InitReward();
        Coroutine.DispatchService(InitFriendData(), gameObject);
    }

    void OnDestroy()
    {
        // Removal is deferred through Scheduler and skipped when ME.isInGame is false.
        Scheduler.Call(delegate()
        {
            if (ME.isInGame)
            {
                ME.user.dbase.RemoveTriggerField(gameObject.GetInstanceID().ToString());
            }
        });
    }

    void InitFriendItems()
    {
        int n = FriendM.GetFBFriends().Count;
        draggablePanel.scrollWheelFactor = n;
        for(int i = 0;i < n;++i)
        {
            GameObject newOb = GameObjectLoader.InstantiateLayer(friendItem, grid.transform);
            newOb.SetActive(true);
            // Entries are named by index in the same order that InitFriendData walks the friends.
            newOb.name = i.ToString();
            friendItems.Add(newOb);
        }
        grid.Reposition();
    }

    IEnumerator InitFriendData()
    {
        int index = 0;
        // Friends are filled in dictionary order, waiting one frame at a time for each picture, so
        // a missing picture holds back every later entry.
        foreach (var item in FriendM.GetFBFriends().Keys)
        {
            while (!FriendM.GetFBFriendsPicture().ContainsKey(item))
            {
                yield return null;
            }
            SetFriendItem(index, item);

            index++;
        }
    }

    void InitReward()
    {
        if(items.Count <= 0)
        {
            return ;
        }
        rewardData = ScriptM.Formula<LPCValue>("CALC_FBREQUEST_REWARD");
        if(rewardData == null ||!rewardData.IsArray)
        {
            return ;
        }

        for(int i = 0;i < items.Count ;++i)
        {
            if (i < rewardData.AsArray.Count)
            {
                SetItem(i);
            }
            else
            {
                SetItem(-1);
            }
        }
    }

    void SetFriendItem(int index, string id)
    {
        GameObject ob = friendItems[index];
        var tNameOb = U3DUtil.FindChildDeep(ob, "Name");
        var tIconOb = U3DUtil.FindChildDeep(ob, "icon");
        var tBtnOb = U3DUtil.FindChildDeep(ob, "Btn");
        var tBtnLabel = tBtnOb.GetComponentInChildren<UILabel>();
        if(tIconOb == null || tNameOb == null || tBtnOb == null)
        {
            return ;
        }
        tNameOb.GetComponent<UILabel>().text = FriendM.GetFBFriendsName().ContainsKey(id) ? FriendM.GetFBFriendsName()[id] : string.Empty;
        tIconOb.GetComponent<UITexture>().mainTexture = FriendM.GetFBFriendsPicture().ContainsKey(id) ? FriendM.GetFBFriendsPicture()[id] : null;
        // A true flag in GetFBFriends grays the button under one label. Otherwise the other label
        // is used, and the button is grayed only if appRequestFriends already holds a request for
        // this id.
        if (FriendM.GetFBFriends().ContainsKey(id) && FriendM.GetFBFriends()[id])
        {
            tBtnLabel.text = "${L:FBRequestUI_9}";
            GrayCtr.StartGray(tBtnOb);
        }
        else
        {
            tBtnLabel.text = "${L:FBRequestUI_4}";
            if (FriendM.appRequestFriends.ContainsKey(id) && FriendM.appRequestFriends[id])
            {
                GrayCtr.StartGray(tBtnOb);                  
            }
            else
            {
                GrayCtr.StopGray(tBtnOb);                  
            }
        }
        tBtnOb.GetComponent<CButton>().ClickHandler += delegate(GameObject sender)
        {
            if(GrayCtr.IsGray(sender))
            {
                return ;
            }
            FaceBookApi.AppRequest("${L:FBRequestUI_10}", "${L:FBRequestUI_11}", new string[] { id },
            delegate(object response) {
                if (string.IsNullOrEmpty((string)response))
                {
                    return;
                }
                // A non-empty response records the request and grays the button, so the same
                // friend is not asked twice.
                FriendM.appRequestFriends[id] = true;
                GrayCtr.StartGray(sender);
            });
        };
    }

    void SetItem(int index)
    {
        if(index < 0)
        {
            return ;
        }

        LPCMapping data = rewardData.AsArray[index].AsMapping;
        if(data == null)
        {
            return ;
        }

        GameObject ob = items[index];
        if(ob == null)
        {
            return;
        }

        ob.SetActive(true);
        SetItemStatus(index);

        // A click moves the single highlight, selectOb, to this slot and shows its "desc" text.
        U3DUtil.FindChildDeep(ob, "CButton").GetComponent<CButton>().ClickHandler += delegate(GameObject sender)
        {
            if(selectOb != null)
            {
                selectOb.SetActive(false);
            }
            selectOb = U3DUtil.FindChildDeep(ob, "SelectOb");
            selectOb.SetActive(true);
            infoPanel.UpdateText(data["desc"].AsString);
        };
        
        var icon = U3DUtil.FindChildDeep(ob, "Icon").GetComponent<UITexture>();
        if(icon == null)
        {
            return ;
        }

        string item = TextureLoader.GetItemIconTexture(data["icon"].AsString);

        // The icon stays hidden until the download callback assigns its texture.
        icon.gameObject.SetActive(false);

        ResourceCtr.DownLoad(item, delegate(UnityEngine.Object o)
        {
            if (icon == null)
            {
                return;
            }
            icon.mainTexture = o as Texture;
            icon.gameObject.SetActive(true);
        }, ResourceCtr.PRIORITY.NORMAL, 300);
    }

    void SetItemStatus(int index)
    {
        GameObject ob = items[index];
        if(ob == null)
        {
            return ;
        }
        // Slots below the overdue count show as finished, and slots below the bonus count but not
        // overdue get the hint effect. Example: bonus 3 and overdue 1 leave slot 0 finished, slots
        // 1 and 2 with the effect and slot 3 plain.
        bool status = FriendM.GetOverdueBonusNum() > index;
        if (FriendM.GetBonusNum() > index && !status)
        {
            EffectHintTool.Get(ob).AttachEffectAsScale("EffectPrefabs/ef_ui_008_2", ob.transform, new Vector3(0.5f,0.5f,0.5f));
        }
        else if (ob.GetComponent<EffectHintTool>() != null)
        {
            ob.GetComponent<EffectHintTool>().DetachEffect();
        }
        GameObject finish = U3DUtil.FindChild(items[index],"Finish");
        if(finish != null)
        {
            finish.SetActive(status);
        }
    }

    void SetBonusBtnStatus()
    {
        // Claim is enabled only while more bonuses are counted than are overdue.
        if (FriendM.GetBonusNum() > FriendM.GetOverdueBonusNum())
        {
            GrayCtr.StopGray(getBonusBtn.gameObject);
        }
        else
        {
            GrayCtr.StartGray(getBonusBtn.gameObject);
        }
    }
}
