/*
 * Shows the player's cross war team as up to five member slots from the players list and calls
 * Redraw whenever MSG_CROSS_MY_TEAM_INFO arrives. Redraw reads member data, picks the leader and
 * fills each slot. Clicking a filled slot marks it and shows that member's details through
 * CrossWar.singleton, and enabling the view switches back to the chat text. Dragging one slot onto
 * another lets the leader swap two members and send the new rid order to the server. The selected
 * slot's marker is held in a static field shared by every instance.
 */
using UnityEngine;
using System.Collections.Generic;
using Transform = UnityEngine.Transform;

public class CrossWarTeam : MonoBehaviour
{
    public List<GameObject> players;

    /// <summary>
    /// The Selected child of the chosen slot; its parent is the slot object itself.
    /// </summary>
    private static GameObject lastSelected;
    /// <summary>
    /// Set for each slot in Redraw just before InitIcon reads it.
    /// </summary>
    private bool isLeader;
    private int leaderIndex;
    private Logic.LPC.LPCArray playerData;
    /// <summary>
    /// Member rids in display order; Redraw rebuilds it and OnSwitch reorders it before sending.
    /// </summary>
    private Logic.LPC.LPCValue playerRid=Logic.LPC.LPCValueFactory.CreateArray();
    void Awake()
    {
        Scheduler.Call(delegate
        {
            Logic.MsgM.RegisterDoneHook("MSG_CROSS_MY_TEAM_INFO", "CrossWarTeam.cs", delegate(string cmd, Logic.LPC.LPCValue para)
            {
                Redraw();
            });
            Redraw();
            // 注册点击
            foreach (CButton btn in U3DUtil.GetComponentsInChildren<CButton>(gameObject))
            {
                btn.ClickHandler += delegate(GameObject sender)
                {
                    // 重复点击已选中的成员不处理
                    if (lastSelected != null && sender == lastSelected.transform.parent.gameObject && !CrossWar.singleton.isChat)
                    {
                        return;
                    }
                    CrossWar.singleton.isChat = false;
                    SetSelected(sender);
                };
            }
            // 注册组队拖拽
            foreach (UIDragItem item in U3DUtil.GetComponentsInChildren<UIDragItem>(gameObject))
            {
                item.dragEnd += delegate(GameObject targetItem)
                {
                    // A drop counts only onto another draggable slot inside a team view, and only
                    // when the player is the leader; positions are the two slots' indexes in
                    // players.
                    GameObject hoverGO = UICamera.currentTouch.current;
                    if (NGUITools.FindInParents<CrossWarTeam>(hoverGO) == null)
                    {
                        return;
                    }
                    if (targetItem == hoverGO || hoverGO.GetComponent<UIDragItem>() == null || !hoverGO.GetComponent<UIDragItem>().canDrag)
                    {
                        return;
                    }
                    if (playerData[leaderIndex].AsMapping["rid"].AsString != Logic.ME.user.GetRid())
                    {
                        App.alart.Show(L.CrossWarTeam_6);
                        return;
                    }
                    int targetPos = players.IndexOf(targetItem.gameObject);
                    int hoverPos = players.IndexOf(hoverGO.gameObject);
                    if (CheckSwitch(targetPos, hoverPos))
                    {
                        OnSwitch(targetPos, hoverPos);
                    }
                };
            }
        });
    }

    /// <summary>
    /// Each time the view is shown it clears the CrossWar buttons, hides any selection marker, and
    /// returns to chat mode showing the chat messages.
    /// </summary>
    void OnEnable()
    {
        if (CrossWar.singleton == null)
        {
            return;
        }
        CrossWar.singleton.ClearButtons();
        if (lastSelected != null)
        {
            lastSelected.SetActive(false);
        }
        CrossWar.singleton.isChat = true;
        CrossWar.singleton.ShowInfo(ChatUIM.chatMsg);
    }

    void OnDestroy()
    {
        Scheduler.Call(delegate()
        {
            Logic.MsgM.RemoveDoneHook("MSG_CROSS_MY_TEAM_INFO", "CrossWarTeam.cs");
        });
    }

    /// <summary>
    /// Shows the name, level and arena score of the member at this index; the grey color tag is
    /// passed as the second format argument.
    /// </summary>
    void UpdateDesc(int index)
    {
        Logic.LPC.LPCMapping PlayerData = playerData[index].AsMapping;
        List<string> content = new List<string>();
        content.Add("[e4751b]" + PlayerData["name"].AsString);
        content.Add(string.Format(L.CrossWarTeam_7, PlayerData["level"].AsInt, "[d9d9d9]"));
        content.Add(string.Format(L.CrossWarTeam_8, PlayerData["arena_score"].AsInt, "[d9d9d9]"));
        CrossWar.singleton.ShowInfo(content);
    }

    /// <summary>
    /// Accepts a swap only when neither position is past the member count.
    /// </summary>
    bool CheckSwitch(int fromPos, int toPos)
    {
        if (fromPos >= playerData.Count || toPos >= playerData.Count)
        {
            return false;
        }
        return true;
    }

    void OnSwitch(int pos1, int pos2)
    {
        //队长给换了 所以就变化了 服务器的数据没变
        Logic.LPC.LPCValue temp = playerRid.AsArray[pos1];
        playerRid.AsArray.Set(pos1, playerRid.AsArray[pos2]);
        playerRid.AsArray.Set(pos2, temp);
        Logic.Operation.CmdCrossArrangeTeam.Go(playerRid);
    }
    /// <summary>
    /// Reloads member data, rebuilds playerRid and works out leaderIndex, then fills all five slots
    /// and refreshes the details of a visible selection.
    /// </summary>
    public void Redraw()
    {
        playerData = Logic.CrossWarM.GetMyTeamInfo();
        Logic.LPC.LPCMapping myTeamInfo = Logic.CrossWarM.GetMyTeamData();
        Logic.LPC.LPCArray members = Logic.LPC.LPCValueFactory.CreateArray().AsArray;
        if (myTeamInfo != null)
        {
            members = myTeamInfo["team_member"].AsArray;
        }
        //队长就是在线的人中第一个小号rid
        int minIndex = 6;
        playerRid = Logic.LPC.LPCValueFactory.CreateArray();
        for (int i = 0;i<playerData.Count;i++)
        {
            // playerRid was just recreated, so this Add branch runs for each index.
            if (playerRid.AsArray.Count <= i)
            {
                //加入一个新的东西
                playerRid.AsArray.Add(Logic.LPC.LPCValueFactory.Create(playerData[i].AsMapping["rid"].AsString));
            }
            else
            {
                playerRid.AsArray.Set(i, Logic.LPC.LPCValueFactory.Create(playerData[i].AsMapping["rid"].AsString));
            }
            for (int j=0;j<members.Count;j++)
            {
                if (playerData[i].AsMapping["online"].AsInt == 1 &&
                    playerData[i].AsMapping["rid"].AsString == members[j].AsString &&
                    minIndex > j
                    )
                {
                    minIndex = j;
                    leaderIndex = i;
                }
            }
        }
        // Fixed at five slots, so players needs at least five entries; slots past the member count
        // are cleared.
        for (int i = 0; i < 5; i++)
        {
            if (leaderIndex == i)
            {
                isLeader = true;
            }
            else
            {
                isLeader = false;
            }
            if (i < playerData.Count)
            {
                InitIcon(players[i], playerData[i]);
            }
            else
            {
                InitIcon(players[i], null);
            }
        }

        // Refreshes the shown details only when a slot is selected and visible and chat mode is
        // off.
        if (lastSelected != null && lastSelected.activeInHierarchy && !CrossWar.singleton.isChat)
        {
            UpdateDesc(players.IndexOf(lastSelected.transform.parent.gameObject));
        }
    }

    /// <summary>
    /// Only slots whose Icon is active, that is filled slots, can be selected; the marker moves
    /// from the previous slot to this one.
    /// </summary>
    void SetSelected(GameObject ob)
    {
        if (ob == null)
        {
            return;
        }

        if (U3DUtil.FindChild(ob, "Icon").activeInHierarchy)
        {
            if (lastSelected != null)
            {
                lastSelected.SetActive(false);
            }
            lastSelected = U3DUtil.FindChild(ob, "Selected");
            lastSelected.SetActive(true);
            UpdateDesc(players.IndexOf(ob));
        }
    }

    /// <summary>
    /// A null value hides every part of the slot. Otherwise the parts are shown, dragging is
    /// enabled, and the tag shows the leader sprite for the leader, is hidden for online members,
    /// and shows the away sprite when online is 0.
    /// </summary>
    void InitIcon(GameObject ob, Logic.LPC.LPCValue v)
    {
        GameObject icon = U3DUtil.FindChild(ob, "Icon");
        GameObject level = U3DUtil.FindChild(ob, "Level");
        GameObject name = U3DUtil.FindChild(ob, "Name");
        GameObject tip = U3DUtil.FindChild(ob, "Tag");
        GameObject selected = U3DUtil.FindChild(ob, "Selected");

        if (v == null)
        {
            icon.SetActive(false);
            level.SetActive(false);
            name.SetActive(false);
            tip.SetActive(false);
            selected.SetActive(false);
        }
        else
        {
            icon.SetActive(true);
            level.SetActive(true);
            name.SetActive(true);
            tip.SetActive(true);

            ob.GetComponent<UIDragItem>().canDrag = true;

            UISprite label = tip.GetComponent<UISprite>();
            if (isLeader)
            {
                tip.GetComponent<UISprite>().spriteName = "队长";
            }
            else if (v.AsMapping["online"].AsInt == 1)
            {
                tip.SetActive(false);
            }
            else if (v.AsMapping["online"].AsInt == 0)
            {
                tip.GetComponent<UISprite>().spriteName = "暂离";
            }
            label.MakePixelPerfect();

            name.GetComponent<UILabel>().text = string.Format("{0}{1}", "[b6ff83]", v.AsMapping["name"].AsString);
            level.GetComponent<UILabel>().text = v.AsMapping["level"].AsString;
            // Uses the style icon unless portrait_id is a positive int or a string other than "0".
            string texPath = TextureLoader.GetPlayerBigIcon(v.AsMapping["style"].AsInt);
            if (v.AsMapping["portrait_id"].IsInt && v.AsMapping["portrait_id"].AsInt > 0)
                texPath = TextureLoader.GetPlayerPortraitIcon(v.AsMapping["portrait_id"].AsInt);
            else if (v.AsMapping["portrait_id"].IsString && v.AsMapping["portrait_id"].AsString != "0")
                texPath = TextureLoader.GetPlayerPortraitIcon(v.AsMapping["portrait_id"].AsString);
            ResourceCtr.DownLoad(texPath, delegate(UnityEngine.Object texture)
            {
                // The download finishes later; if the slot was destroyed meanwhile, Unity's null
                // check skips the assignment.
                if (icon == null)
                {
                    return;
                }
                icon.GetComponent<UITexture>().mainTexture = texture as Texture;
            }, ResourceCtr.PRIORITY.NORMAL, 0);
        }
    }
}
