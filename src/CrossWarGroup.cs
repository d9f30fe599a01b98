/*
 * Shows the teams of the player's cross-war group as a paged list of six CrossWarGroupItem rows,
 * ranked by losses, then loss index, then wins. Awake is deferred through Scheduler.Call. It sets
 * the static singleton, hides the panel during the final match, builds the rows in InitGroup and
 * only then fills them in UpdateGroup. It subscribes to the cross_look_on user field and to two
 * group messages under this object's instance ID, and OnDestroy removes them under the same key.
 * The arrows page through the ranking, and InitButtons puts a look-on button for the selected row
 * on the shared CrossWar info panel.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

using Logic.LPC;

public class CrossWarGroup : MonoBehaviour
{
    /// <summary>
    /// Rows per page. InitGroup creates exactly this many rows and UpdateGroup indexes
    /// items[0..MAX_SIZE-1], so the two must agree.
    /// </summary>
    const int MAX_SIZE = 6;
    public GameObject leftArrow;
    public GameObject rightArrow;
    public Texture viewTex;
    public UITexture halfTex;

    public GameObject grid;
    public GameObject teamItem;
    public UILabel pageLable;
    public UILabel groupName;

    public List<CrossWarGroupItem> items = new List<CrossWarGroupItem>();
    private int currPage = 1;
    private int maxPage = 1;

    public static CrossWarGroup singleton;

    public void Awake()
    {
        Scheduler.Call(new Scheduler.SafeCallFunc(()=>
        {
            singleton = this;
            GrayCtr.StartGray(leftArrow);
            GrayCtr.StartGray(rightArrow);

            if (Logic.CrossWarM.IsFinalMatch())
            {
                gameObject.SetActive(false);
                return;
            }

            ResourceCtr.DownLoad("Textures/monsterHalfIcon/monsterhalficon_", "30026",
                (UnityEngine.Object ob) =>
                {
                    if (null == halfTex) return;
                    halfTex.mainTexture = ob as Texture;
                });

            // InitGroup overwrites this text with the team's type plus group whenever the player's
            // own team data exists.
            groupName.text = string.Format(L.CrossWarGroup_1, Logic.CrossWarM.GetGroupDesc().AsMapping["group"].AsString);

            InitGroup();
            UpdateGroup();

            leftArrow.GetComponent<CButton>().ClickHandler += PageDown;
            rightArrow.GetComponent<CButton>().ClickHandler += PageUp;
            // When the cross_look_on field changes, every row re-evaluates its look-on marker; the
            // trigger key is the instance ID that OnDestroy removes.
            Logic.ME.user.dbase.RegisterTriggerField(gameObject.GetInstanceID().ToString(), new string[] { "cross_look_on" }, new Task(delegate(object para, object[] list)
            {
                foreach (var item in items)
                {
                    item.SetView();
                }
            }));

            // Both group messages only refresh the existing rows' marks and badges; the ranking
            // order and paging are not recomputed here.
            Logic.MsgM.RegisterDoneHook("MSG_CROSS_GROUP_RECORD", gameObject.GetInstanceID().ToString(),
                delegate(string cmd, Logic.LPC.LPCValue para)
                {
                    UpdateData();
                });
            Logic.MsgM.RegisterDoneHook("MSG_CROSS_GROUP_CHAMPION", gameObject.GetInstanceID().ToString(),
                delegate(string cmd, Logic.LPC.LPCValue para)
                {
                    UpdateData();
                });
        }));
    }

    void Start()
    {
        Scheduler.Call(new Scheduler.SafeCallFunc(()=>
        {
            InitButtons();
        }));

    }

    void OnDestroy()
    {
        Scheduler.Call(new Scheduler.SafeCallFunc(()=>
        {
            // The trigger field is removed only while in game; the message hooks are removed in
            // every case.
            if (Logic.ME.isInGame)
            {
                Logic.ME.user.dbase.RemoveTriggerField(gameObject.GetInstanceID().ToString());
            }
            Logic.MsgM.RemoveDoneHook("MSG_CROSS_GROUP_RECORD", gameObject.GetInstanceID().ToString());
            Logic.MsgM.RemoveDoneHook("MSG_CROSS_GROUP_CHAMPION", gameObject.GetInstanceID().ToString());
        }));
    }

    private void UpdateData()
    {
        foreach (var item in items)
        {
            item.UpdateData();
        }
    }

    private void InitGroup()
    {
        LPCMapping myTeam = Logic.CrossWarM.GetMyTeamData();
        if (myTeam != null)
        {
            string level = myTeam["type"].AsString;
            string group = myTeam["group"].AsString;
            groupName.text = string.Format(L.CrossWarGroup_1, level + group);
        }
        int teamCount = Logic.CrossWarM.GetCrossGroup().AsMapping.Count;
        // Rounds up to whole pages: 13 teams give 12/6+1 = 3 pages, 6 give 1, and 0 teams give
        // (-1)/6+1 = 1, because C# division truncates toward zero.
        maxPage = (teamCount - 1) / MAX_SIZE + 1;
        for (int i = 0; i < MAX_SIZE; i++)
        {
            GameObject ob = GameObjectLoader.InstantiateLayer(teamItem, grid.transform);
            ob.name = i.ToString();
            items.Add(ob.AddComponent<CrossWarGroupItem>());
        }
        if (currPage <= 1)
        {
            GrayCtr.StartGray(leftArrow);
        }
        else
        {
            GrayCtr.StopGray(leftArrow);
        }
        if (currPage >= maxPage)
        {
            GrayCtr.StartGray(rightArrow);
        }
        else
        {
            GrayCtr.StopGray(rightArrow);
        }
    }

    void OnEnable()
    {
        if (null == CrossWar.singleton) return;
        InitButtons();
        CrossWar.singleton.isChat = true;
        // Re-enabling puts the shared info panel back into chat mode; selecting a row switches it
        // off again.
        CrossWar.singleton.ShowInfo(ChatUIM.chatMsg);
    }

    void OnDisable()
    {
        // The selection is static and shared, so it is cleared on hide to keep a stale row from
        // driving the look-on button next time.
        if (CrossWarGroupItem.selectedItem != null)
        {
            CrossWarGroupItem.selectedItem.SetSelected(false);
        }
        CrossWarGroupItem.selectedItem = null;
    }

    public void InitButtons()
    {
        // remove buttons
        CrossWar.singleton.ClearButtons();

        // With no row selected the panel shows no buttons at all.
        if (CrossWarGroupItem.selectedItem == null) return;
    
        // look-on button
        CrossWar.singleton.InfoPanel.AddButton(viewTex, delegate(int index)
        {
            // Checked again at click time because the selection can be cleared after the button
            // was added.
            if (CrossWarGroupItem.selectedItem == null) return;

            Logic.Operation.CmdCrossMarkLookOnDist.Go(CrossWarGroupItem.selectedItem.teamRid);
        });
    }

    private void UpdateGroup()
    {
        LPCValue data = Logic.CrossWarM.GetCrossGroup();
        
        // Without group data or own team data the rows keep whatever they showed before.
        if (data == null || !data.IsMapping) 
            return;

        LPCMapping myTeam = Logic.CrossWarM.GetMyTeamData();
        if (myTeam == null)
            return;
        string level = myTeam["type"].AsString;
        string group = myTeam["group"].AsString;
        // 根据level group 组织数据
        LPCMapping teams = data.AsMapping;
        List<string> levelTeam = new List<string>();
        foreach (var key in teams.Keys)
        {
            levelTeam.Add(key);
        }
        // Fewer losses rank first; on equal losses the higher loss index ranks first, then more
        // wins. Example: a team with 0 losses sorts above one with 1 loss whatever their wins.
        levelTeam.Sort(delegate(string x, string y)
        {
            int xw = Logic.CrossWarM.GetTeamWin(level, group, x);
            int yw = Logic.CrossWarM.GetTeamWin(level, group, y);
            int xl = Logic.CrossWarM.GetTeamLose(level, group, x);
            int yl = Logic.CrossWarM.GetTeamLose(level, group, y);
            int xli = Logic.CrossWarM.GetTeamLoseIndex(level, group, x);
            int yli = Logic.CrossWarM.GetTeamLoseIndex(level, group, y);
            if (xl < yl) return -1;
            if (xl > yl) return 1;
            if (xli > yli) return -1;
            if (xli < yli) return 1;
            if (xw > yw) return -1;
            if (xw < yw) return 1;
            return 0;
        });

        for (int i = 0; i < MAX_SIZE; i++)
        {
            CrossWarGroupItem item = items[i];
            // Global rank for this slot: page 2, slot 3 gives (2-1)*6+3 = 9, the tenth team. Slots
            // past the last team get empty data, which hides the row.
            int index = (currPage - 1) * MAX_SIZE + i;
            if (index < levelTeam.Count)
            {
                // The team key is passed as the row's name argument, which the row keeps as its
                // teamRid.
                item.SetData(level, group, levelTeam[index], teams[levelTeam[index]]);
            }
            else
            {
                item.SetData(level, group, string.Empty, null);
            }
        }
        pageLable.text = string.Format(L.CrossWarGroup_2, currPage, maxPage, "[ffc75a]");
    }

    private void PageDown(GameObject sender)
    {
        // Arrow gray state is recomputed after each page change, so the left arrow is gray on page
        // 1 and the right one on the last page.
        if (currPage == 1) return;
        currPage--;
        if (currPage <= 1)
        {
            GrayCtr.StartGray(leftArrow);
        }
        else
        {
            GrayCtr.StopGray(leftArrow);
        }
        if (currPage >= maxPage)
        {
            GrayCtr.StartGray(rightArrow);
        }
        else
        {
            GrayCtr.StopGray(rightArrow);
        }
        UpdateGroup();
    }

    private void PageUp(GameObject sender)
    {
        if (currPage >= maxPage) return;
        currPage++;
        if (currPage <= 1)
        {
            GrayCtr.StartGray(leftArrow);
        }
        else
        {
            GrayCtr.StopGray(leftArrow);
        }
        if (currPage >= maxPage)
        {
            GrayCtr.StartGray(rightArrow);
        }
        else
        {
            GrayCtr.StopGray(rightArrow);
        }
        UpdateGroup();
    }
}
