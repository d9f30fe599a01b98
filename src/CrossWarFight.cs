/*
 * Drives the cross-war battle screen. It builds a chat info panel, shows the countdown to the next
 * fight and the round label, and fills both teams' lineups. Awake and Start defer their setup
 * through Scheduler.Call: Awake creates the panel and subscribes to new chat, and Start loads
 * players and registers a hook on the fighting-detail message that refreshes labels and players.
 * The shared flag CrossWar.singleton.isChat decides whether incoming chat may replace the panel
 * text. The player widgets clear that flag when they show a player's details.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using Logic;
using static Logic.Operation;

public class CrossWarFight : MonoBehaviour 
{
    public UILabel title;
    public UILabel time;
    public UILabel round;
    public CrossWarFightTeam team1;
    public CrossWarFightTeam team2;
    public ScrollInfoPanel infoPanel;
    public static CrossWarFight singleton;
    
    private int nextTime = 0;
    /// <summary>
    /// Indexed by CrossWarM.GetFightingRound(), so the round must stay in 0 to 5; indices 4 and 5
    /// show the same text.
    /// </summary>
    private string[] roundName = {L.CrossWarFight_3, L.CrossWarFight_4, L.CrossWarFight_5, L.CrossWarFight_6, L.CrossWarFight_7, L.CrossWarFight_7};
    
    private void Awake()
    {
        Scheduler.Call(delegate()
        {
            // Set first so that CrossWarFighter and CrossWarPlayer clicks can reach infoPanel
            // through this singleton.
            singleton = this;
            
            GameObject obj = ResourceLoader<GameObject, DefaultParser>.RawObject("prefabs/InfoPanel");
            GameObject infoPanelObj = GameObjectLoader.InstantiateLayer(obj, transform);
            infoPanel = infoPanelObj.GetComponent<ScrollInfoPanel>();
            infoPanel.scrollText.maxWidth = 600f;

            // Return button: it cancels watching the fight, hides this screen and hands the chat
            // text back to the CrossWar info area.
            infoPanel.AddButton(CrossWar.singleton.returnTex, delegate(int index)
            {
                CmdCrossCancleLookOn.Go();
                gameObject.SetActive(false);
                CrossWar.singleton.isChat = true;
                CrossWar.singleton.ShowInfo(ChatUIM.chatMsg);
            });

            // The chat button is only offered from user level 20 up.
            if (ME.user.QueryAttrib("level") >= 20)
            {
                infoPanel.AddButton(CrossWar.singleton.chatTex, delegate(int index)
                {
                    CrossWar.singleton.isChat = true;
                    infoPanel.UpdateText(ChatUIM.chatMsg);
                    infoPanel.scrollText.ShowLastText();

                    TypeChatDialog.ShowChatDialog(L.CHATDIALOG_1, delegate(string text, int sandType) 
                    {
                        OnSend(text, sandType);
                    });
                    CrossWar.singleton.isChat = true;
                    infoPanel.UpdateText(ChatUIM.chatMsg);
                    infoPanel.scrollText.ShowLastText();
                });
            }
            
            InitLabel();
            
            // OnDestroy removes this handler with an equal delegate.
            ChatRoomM.eventNewChat += new ChatRoomM.NewChatHook(OnNewChat);
        });
    }
    
    private void OnNewChat(Logic.LPC.LPCValue msg)
    {
        // Skipped while isChat is false, so a player's detail lines shown by a click are not
        // overwritten by new chat; also skipped while the screen is hidden.
        if (CrossWar.singleton.isChat && gameObject.activeInHierarchy)
        {
            infoPanel.UpdateText(ChatUIM.chatMsg);
            infoPanel.scrollText.ShowLastText();
        }
    }
    
    private void OnSend(string text, int sandType)
    {
        // The Replace removes the literal two-character text backslash-n, not real line breaks;
        // input that is empty afterwards is dropped silently.
        text = text.Trim();
        text = text.Replace("\\n", string.Empty);
        if (string.IsNullOrEmpty(text))
        {
            return;
        }
        
        string str = ChatUIM.canSay;
        // When ChatUIM.canSay holds a message, every send type except 1 is blocked, and that
        // message is shown in the panel instead.
        if (!string.IsNullOrEmpty(str) && sandType != 1)
        {
            infoPanel.AddString(str);
            return;
        }
        ChatUIM.Send(text, sandType);
    }
    
    private void Start()
    {
        Scheduler.Call(delegate()
        {
            nextTime = CrossWarM.GetNextFightingTime();
            InitPlayers();

            // The hook is keyed by this object's instance id, so OnDestroy can remove exactly this
            // registration.
            MsgM.RegisterDoneHook("MSG_CROSS_FIGHTING_DETAIL", gameObject.GetInstanceID().ToString(), delegate(string cmd, Logic.LPC.LPCValue para)
            {
                // While the user has COMBAT status the countdown target is kept, so a running
                // fight does not reset the timer.
                if (!ME.user.status.CheckStatus("COMBAT"))
                {
                    nextTime = CrossWarM.GetNextFightingTime();
                }
                InitLabel();
                InitPlayers();
            });
        });
    }
    
    void OnEnable()
    {
        nextTime = CrossWarM.GetNextFightingTime();

        CrossWar.singleton.isChat = true;
        infoPanel.UpdateText(ChatUIM.chatMsg);
        infoPanel.scrollText.ShowLastText();
    }
    
    void OnDestroy()
    {
        MsgM.RemoveDoneHook("MSG_CROSS_FIGHTING_DETAIL", gameObject.GetInstanceID().ToString());
        ChatRoomM.eventNewChat -= new ChatRoomM.NewChatHook(OnNewChat);
    }
    
    IEnumerator ClosePanel()
    {
        yield return new WaitForSeconds(5f);
        CrossWar.isFighting = false;
        gameObject.SetActive(false);
    }
    
    void Update()
    {
        // Seconds left until nextTime; this goes negative once the fight time has passed.
        int second = nextTime - Communicate.ServerTime;
        
        string round = CrossWarM.GetRoundStage(CrossWarM.GetCrossFightingLevelStage());
        // The rest stage takes priority over the countdown. Otherwise, 125 seconds left shows as
        // 02 and 05 through second/60 and second%60 with D2 padding.
        if (round == "rest")
        {
            time.text = L.CrossWarFight_9;
        }
        else if (second <= 0)
        {
            time.text = string.Format(L.CrossWarFight_1);
        }
        else
        {
            time.text = string.Format(L.CrossWarFight_2, (second/60).ToString("D2"), (second%60).ToString("D2"));
        }
    }

    private void InitLabel()
    {
        title.text = string.Format(L.CrossWarFight_8, CrossWarM.GetGroupName());
        round.text = roundName[CrossWarM.GetFightingRound()];
    }

    private void InitPlayers()
    {
        Logic.LPC.LPCValue data = CrossWarM.GetCrossFightingDetail();
        if (data == null)
        {
            return;
        }

        // When the formation is reversed, side 2's data goes to team1, so the left widget shows
        // team 2; SetData still receives the true team id for death and result lookups.
        if (CrossWarM.IsReverseFormation())
        {
            team1.SetData(2, data.AsMapping["dist2"].AsString, data.AsMapping["formation2"]);
            team2.SetData(1, data.AsMapping["dist1"].AsString, data.AsMapping["formation1"]);
        }
        else
        {
            team1.SetData(1, data.AsMapping["dist1"].AsString, data.AsMapping["formation1"]);
            team2.SetData(2, data.AsMapping["dist2"].AsString, data.AsMapping["formation2"]);
        }
    }
}
