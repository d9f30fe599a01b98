/*
 * Shows the qualifying opponents from QualifyingM.fightersTarget as pages of five on a fixed set
 * of reused row objects. Awake, deferred through Scheduler.Call, computes the page count, wires
 * the arrows, clones the rows and draws the first page. It also registers three message hooks: a
 * new target list recomputes the pages and clamps the current page, the extra bonus trigger shows
 * an effect and then starts a fight, and a score change redraws the page. Separate coroutines
 * count down the double-bonus period and the fight cooldown. The hooks are keyed by instance id
 * and removed in OnDestroy.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Logic;
using UnityEngine;
using Logic.LPC;
using static Logic.Operation;

public class QualifyingPlayerPanel : MonoBehaviour
{
    public static ScrollInfoPanel infoPanel;
    public static QualifyingPlayerPanel instance;
    /// <summary>
    /// Sets both the rows per page and how many row objects InitItemList creates.
    /// </summary>
    private static int PAGE_SIZE = 5;       //最多，PAGE_SIZE个人
    /// <summary>
    /// An array of opponent mappings, each read by SetItem; it can be null, and then no rows are
    /// touched.
    /// </summary>
    private LPCValue data;
    public GameObject itemPrefab;
    private List<GameObject> itemList;
    /// <summary>
    /// Zero-based page index; maxPage stays at least 1.
    /// </summary>
    private int curPage;
    private int maxPage;
    public GameObject leftArrow;
    public GameObject rightArrow;
    public UILabel cdTimeLabel;
    public UILabel doubleTimeLabel;
    public GameObject doubleEffect;

    private void Awake()
    {
        Scheduler.Call(delegate()
        {
            data = LPCValueFactory.Create();
            data = QualifyingM.fightersTarget;
            if (data == null || data.AsArray.Count == 0)
            {
                maxPage = 1;
            }
            else
            {
                // Ceiling division: 11 entries give 10/5+1 = 3 pages, 10 give 9/5+1 = 2, and an
                // empty list is forced to 1 above.
                maxPage = (data.AsArray.Count - 1) / PAGE_SIZE + 1;
            }

            leftArrow.GetComponent<CButton>().ClickHandler += (GameObject sender) =>
            {
                ChangeCurPage(curPage - 1);
            };

            rightArrow.GetComponent<CButton>().ClickHandler += (GameObject sender) =>
            {
                ChangeCurPage(curPage + 1);
            };
            InitItemList();
            SetCurPagePanel();
            
            MsgM.RegisterDoneHook("MSG_QUALIFY_TARGET", gameObject.GetInstanceID().ToString(), (cmd, para) =>
            {
                data = LPCValueFactory.Create();
                data = QualifyingM.fightersTarget;
                if (data == null || data.AsArray.Count == 0)
                {
                    maxPage = 1;
                }
                else
                {
                    maxPage = (data.AsArray.Count - 1) / PAGE_SIZE + 1;
                }
                // Keeps the page valid after the list shrinks, e.g. page index 2 with 6 entries
                // left becomes index 1.
                if (curPage >= maxPage) curPage = maxPage - 1;
                SetCurPagePanel();              
            });
            MsgM.RegisterDoneHook("MSG_QUALIFY_TRIGGER_EXTRA_BONUS", gameObject.GetInstanceID().ToString(), (cmd, para) =>
            {
                // The effect is activated first, because _SendFightMessage waits until it is no
                // longer active before fighting.
                doubleEffect.SetActive(true);   
                Coroutine.DispatchService(_SendFightMessage(), gameObject, null, string.Empty);
                ShowDoubleTime();
            });
            MsgM.RegisterDoneHook("MSG_QUALIFY_NOTIFY_SCORE_CHANGED", gameObject.GetInstanceID().ToString(), (cmd, para) =>
            {
                // Redraws without recomputing maxPage or clamping the current page.
                data = QualifyingM.fightersTarget;
                SetCurPagePanel();
            });

            ShowDoubleTime();
            // The cooldown display starts only if a cooldown is already running when the panel
            // opens.
            if (ME.user.Query<int>("qualify_fight_time") > Communicate.ServerTime)
            {
                Coroutine.DispatchService(_ShowCDTime(), gameObject, null, string.Empty);
            }
        });
    }

    void OnDestroy() 
    {
        MsgM.RemoveDoneHook("MSG_QUALIFY_TARGET", gameObject.GetInstanceID().ToString());
        MsgM.RemoveDoneHook("MSG_QUALIFY_TRIGGER_EXTRA_BONUS", gameObject.GetInstanceID().ToString());
        MsgM.RemoveDoneHook("MSG_QUALIFY_NOTIFY_SCORE_CHANGED", gameObject.GetInstanceID().ToString());
    }

    /// <summary>
    /// Polls once per frame and sends the fight command as soon as the effect leaves the hierarchy.
    /// </summary>
    private IEnumerator _SendFightMessage()
    {
        while (doubleEffect.activeInHierarchy)
        {
            yield return null;
        }
        CmdQualifyFight.Go();  //开始战斗  
    }

    /// <summary>
    /// Stops the named coroutine first, so a repeated trigger restarts a single countdown; a new
    /// one starts only if the bonus end time is still ahead.
    /// </summary>
    private void ShowDoubleTime()
    {
        Coroutine.Stop("_UpdateDoubleTime");
        if (ME.user.Query<int>("qualify/extra") > Communicate.ServerTime)
        {
            Coroutine.DispatchService(_UpdateDoubleTime(), gameObject, null, "_UpdateDoubleTime");
        }
    }

    /// <summary>
    /// The end time is read once at the start. The label's parent is shown, updated every 500 ms,
    /// and hidden again when the time has run out.
    /// </summary>
    private IEnumerator _UpdateDoubleTime()
    {
        doubleTimeLabel.transform.parent.gameObject.SetActive(true);
        int doubleTimeEnd = ME.user.Query<int>("qualify/extra");
        while (true)
        {
            if (doubleTimeEnd - Communicate.ServerTime > 0)
            {
                doubleTimeLabel.text = "[ffc75a]" + GameUtil.GetTimeDesc(doubleTimeEnd - Communicate.ServerTime);
            }
            else
            {
                break;
            }
            yield return new WaitForMSeconds(500);
        }
        doubleTimeLabel.transform.parent.gameObject.SetActive(false);
    }

    /// <summary>
    /// The prefab itself becomes row 0, and clones 1 to PAGE_SIZE-1 are named by their index. The
    /// leftArrow child of the first row is hidden, and Reposition lays the rows out in the grid.
    /// </summary>
    private void InitItemList()
    {
        itemList = new List<GameObject>();
        UIGrid grid = itemPrefab.transform.parent.gameObject.GetComponent<UIGrid>();
        itemList.Add(itemPrefab);
        for (int i = 1; i < PAGE_SIZE; i++)
        {
            GameObject ob = GameObjectLoader.InstantiateLayer(itemPrefab, grid.transform);
            ob.name = i.ToString();
            itemList.Add(ob);
        }
        U3DUtil.FindChildDeep(itemList[0],"leftArrow").SetActive(false);
        grid.Reposition();
    }

    /// <summary>
    /// Out-of-range pages are ignored, so clicking an arrow at either end does nothing.
    /// </summary>
    private void ChangeCurPage(int newCurPage)
    {
        if (newCurPage < 0) return;
        if (newCurPage >= maxPage) return;
        curPage = newCurPage;
        SetCurPagePanel();
    }

    /// <summary>
    /// Row i shows entry curPage*PAGE_SIZE+i with rank j+1, e.g. page 1, row 2 gives j 7 and rank
    /// 8; rows past the data are hidden. The arrows are grayed at the first and last page.
    /// </summary>
    private void SetCurPagePanel()
    {
        for (int i = 0; i < PAGE_SIZE && data!=null; i++)
        {
            int j = curPage * PAGE_SIZE + i;
            if (j < data.AsArray.Count)
            {
                SetItem(itemList[i], data.AsArray[j], j+1);
            }
            else 
            {
                itemList[i].SetActive(false);
            }
        }
        GrayCtr.SetGrayType(leftArrow, curPage <= 0);
        GrayCtr.SetGrayType(rightArrow, curPage >= maxPage - 1);
    }

    //LPC  玩家admin_data:name,level,style
    //rank:排名(下标加1)
    private void SetItem(GameObject ob, LPCValue info, int rank)
    {
        // The icon defaults to the style icon. When portrait_id exists: the user's own row uses
        // PortraitM's id, or their own style when that id is 0; other rows use a positive int or a
        // string other than "0"; anything else keeps the default. The texture is assigned when its
        // download finishes.
        ob.SetActive(true);
        string url = TextureLoader.GetPlayerBigIcon(info.AsMapping["style"].AsInt);
        if (info.AsMapping["portrait_id"] != null)
        {
            if (info.AsMapping["rid"] != null && info.AsMapping["rid"].AsString == ME.GetRid())
            {
                int id = PortraitM.GetMyId();
                if (id == 0)
                {
                    url = TextureLoader.GetPlayerBigIcon(ME.user.QueryAttrib("style"));
                }
                else
                {
                    url = TextureLoader.GetPlayerPortraitIcon(id);
                }
            }
            else if (info.AsMapping["portrait_id"].IsInt && info.AsMapping["portrait_id"].AsInt > 0)
            {
                url = TextureLoader.GetPlayerPortraitIcon(info.AsMapping["portrait_id"].AsInt);
            }
            else if (info.AsMapping["portrait_id"].IsString && info.AsMapping["portrait_id"].AsString != "0")
            {
                url = TextureLoader.GetPlayerPortraitIcon(info.AsMapping["portrait_id"].AsString);
            }
        }

        ResourceCtr.DownLoad(url, delegate(Object texture)
        {
            U3DUtil.FindChildDeep(ob, "Icon").GetComponent<UITexture>().mainTexture = texture as Texture;
        }, ResourceCtr.PRIORITY.NORMAL, 0);
        U3DUtil.FindChildDeep(ob, "rankLabel").GetComponent<UILabel>().text = string.Format(L.QualifyingFightUI_14, rank);
        U3DUtil.FindChildDeep(ob, "levelLabel").GetComponent<UILabel>().text = info.AsMapping["level"].AsString;
        U3DUtil.FindChildDeep(ob, "nameLabel").GetComponent<UILabel>().text = "[b6ff83]" + info.AsMapping["name"].AsString;
        U3DUtil.FindChildDeep(ob, "serverLabel").GetComponent<UILabel>().text = "[b6ff83]" + info.AsMapping["dist"].AsString;
        U3DUtil.FindChildDeep(ob, "scoreLabel").GetComponent<UILabel>().text = "[ffc75a]" + string.Format(L.QualifyingFightUI_15, info.AsMapping["score"].AsString);
    }
 
    /// <summary>
    /// The remaining time is recomputed from the stored value every 300 ms, so a changed cooldown
    /// is picked up. The label is hidden once the time reaches zero.
    /// </summary>
    private IEnumerator _ShowCDTime()
    {
        cdTimeLabel.gameObject.SetActive(true);
        int cdTime = ME.user.Query<int>("qualify_fight_time") - Communicate.ServerTime;
        while (cdTime > 0)
        {
            cdTimeLabel.text = string.Format(L.QualifyingFightUI_24, "[ffc75a]", GameUtil.GetTimeDesc(cdTime));
            cdTime = ME.user.Query<int>("qualify_fight_time") - Communicate.ServerTime;
            yield return new WaitForMSeconds(300);
        }
        cdTimeLabel.gameObject.SetActive(false);
    }
}
