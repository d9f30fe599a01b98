/*
 * Runs a chat panel that switches between a large scrolling message list and a small single-text
 * view, sends typed text through ChatUIM and toggles channels and the send target. Start wires the
 * handlers for buttons, input, chat events, the tag-content message hook and the level trigger,
 * all inside a Scheduler safe call, then sets the channel buttons' gray states and draws once. New
 * chat events are batched through a short timer before Redraw reads ChatUIM's message buffers. The
 * message hook and the level trigger are keyed by this object's instance id string, and OnDestroy
 * removes them with the same key.
 */
using UnityEngine;
using System.Collections.Generic;
using Logic;
using Logic.LPC;

public class ChatUI : MonoBehaviour {
    /// <summary>
    /// Sprite names for the send-target switch button, picked by curIndex; index 1 maps to sendType
    /// 2 and any other index maps to sendType 3.
    /// </summary>
    public List<string> pic = new List<string> { "聊天", "联盟"};

    public GameObject big;
    public GameObject small;
    public UIInput input;
    public CButton worldChatBtn;
    public CButton groupchatBtn;
    public CButton sysChatBtn;
    public CButton forumBtn;
    public UIScrollTextList scrollText;
    public UIScrollTextList smallText;
    public CButton sendBtn;
    public CButton switchBtn;
    public CButton worldChatSwitchBtn;
    
    public UISprite icon;
    /// <summary>
    /// Static, so the chosen send target outlives this panel; Awake restores the switch icon from
    /// it when a new panel is created.
    /// </summary>
    public static int curIndex = 0;

    /// <summary>
    /// Static flag read by Update; while it is false, Enter key presses are ignored by this panel.
    /// </summary>
    public static bool inputActive = true;

    /// <summary>
    /// Set when a tag-content request is sent and cleared by the MSG_TAG_CONTENT hook; MsgTimeOut
    /// reports a failure only while it is still set.
    /// </summary>
    bool isWaitForMsg = false;
    /// <summary>
    /// Id of the pending redraw timer, or 0 when none is pending; OnNewChat uses it to fold a burst
    /// of messages into one redraw.
    /// </summary>
    long timerId = 0;

    void Awake() {       
        Scheduler.Call(new Scheduler.SafeCallFunc(delegate() {
            if (!ChatUIM.active) {
                U3DUtil.FindChild(gameObject, "聊天栏").SetActive(false);
            }
            
            icon = worldChatSwitchBtn.gameObject.GetComponent<UISprite>();
            if (icon != null) {
                icon.spriteName = pic[curIndex];
            }

            forumBtn.gameObject.SetActive(ChatUIM.activeForum);
        }));
    }

    void Start() {
        Scheduler.Call(new Scheduler.SafeCallFunc(delegate() {
            forumBtn.ClickHandler += delegate (GameObject sender) {
                ChatUIM.EnterForum();
            };

            SetChatEnable();

            switchBtn.ClickHandler += delegate(GameObject sender) {
                ChatUIM.isBig = !ChatUIM.isBig;
                Redraw();
            };
            

            // Cycles curIndex through pic and derives sendType from it: from 0 a click gives 1 and
            // sendType 2; the next click gives 2, which wraps to 0 and sets sendType 3. isWorld is
            // flipped on its own, and SetChatEnable then re-checks the input lock against it.
            worldChatSwitchBtn.ClickHandler += delegate(GameObject sender) {
                ChatUIM.isWorld = !ChatUIM.isWorld;
                curIndex++;
                if (curIndex >= pic.Count) {
                    curIndex = 0;
                }
                if (curIndex == 1) {
                    ChatUIM.sendType = 2;
                } else {
                    ChatUIM.sendType = 3;
                }

                if (icon != null) {
                    icon.spriteName = pic[curIndex];
                }

                SetChatEnable();
            };

            sendBtn.ClickHandler += delegate(GameObject sender) {
                OnSend();
            };

            input.onSubmit += delegate(string text) {
                OnSend();
            };

            ChatRoomM.eventNewChat += OnNewChat;

            // Each channel button toggles its channel in ChatUIM and redraws, then flips its own
            // gray state; UpdateChatBtn sets the starting gray state from ChatUIM's active
            // channels.
            worldChatBtn.ClickHandler += delegate(GameObject sender) {
                ChatTypeChange(3);
                if (GrayCtr.IsGray(worldChatBtn.gameObject)) {
                    GrayCtr.StopGray(worldChatBtn.gameObject);
                } else {
                    GrayCtr.StartGray(worldChatBtn.gameObject);
                }
            };

            groupchatBtn.ClickHandler += delegate(GameObject sender) {
                ChatTypeChange(2);
                if (GrayCtr.IsGray(groupchatBtn.gameObject)) {
                    GrayCtr.StopGray(groupchatBtn.gameObject);
                } else {
                    GrayCtr.StartGray(groupchatBtn.gameObject);
                }
            };

            sysChatBtn.ClickHandler += delegate(GameObject sender) {
                ChatTypeChange(6);
                if (GrayCtr.IsGray(sysChatBtn.gameObject)) {
                    GrayCtr.StopGray(sysChatBtn.gameObject);
                } else {
                    GrayCtr.StartGray(sysChatBtn.gameObject);
                }
            };

            // Both the big and the small text lists route label clicks to OnLabelClicked, so links
            // work in either view.
            UILabelClick click = scrollText.GetComponentInChildren<UILabelClick>();
            if (click != null) {
                click.onUILabekClicked += OnLabelClicked;
            }
            click = smallText.GetComponentInChildren<UILabelClick>();
            if (click != null) {
                click.onUILabekClicked += OnLabelClicked;
            }

            // Reply to CmdGetTagContent: clearing isWaitForMsg here stops MsgTimeOut from showing
            // its failure message.
            MsgM.RegisterDoneHook("MSG_TAG_CONTENT", gameObject.GetInstanceID().ToString(), delegate(string cmd, LPCValue para) {
                isWaitForMsg = false;
                InfoDialog.ShowContentDialig(para);
            });

            // Re-runs SetChatEnable whenever the user's level changes, so the input unlocks as
            // soon as level 19 is reached.
            ME.user.dbase.RegisterTriggerField(gameObject.GetInstanceID().ToString(), new string[]{ "level"},
                new Task((object para, object[] list) => {
                    SetChatEnable();
                }));
            UpdateChatBtn();
            Redraw();
        }));
    }

    void SetChatEnable() {
        // Below level 19 with isWorld set, the input is disabled and shows the L.CHAT_UI_2 text in
        // place of typed text.
        if (ChatUIM.isWorld && ME.user.Query<int>("level") < 19) {
            input.text = L.CHAT_UI_2;
            input.enabled = false;
        } else {
            // Only that locked-state text is cleared, so anything the user typed is kept when the
            // input is re-enabled.
            if (input.text.Equals(L.CHAT_UI_2)) {
                input.text = string.Empty;
            }
            input.enabled = true;
        }
    }

    void OnLabelClicked(string url) {
        isWaitForMsg = true;
        Operation.CmdGetTagContent.Go(url);
        // Only one timeout is scheduled at a time; a second click within 5 seconds reuses the
        // pending one rather than restarting it.
        if (!IsInvoking("MsgTimeOut")) {
            Invoke("MsgTimeOut", 5);
        }
    }

    void MsgTimeOut() {
        if (isWaitForMsg) {
            MessageM.ShowMessage(L.CHAT_UI_1);
        }
    }

    void UpdateChatBtn() {
        if (!ChatUIM.IsChannelActive(6)) {
            GrayCtr.StartGray(sysChatBtn.gameObject);
        }
        if (!ChatUIM.IsChannelActive(2)) {
            GrayCtr.StartGray(groupchatBtn.gameObject);
        }
        if (!ChatUIM.IsChannelActive(3)) {
            GrayCtr.StartGray(worldChatBtn.gameObject);
        }
    }

    void ChatTypeChange(int type) {
        ChatUIM.ChannelOnOff(type);        
        Redraw();
    }

    void OnDestroy() {
        ChatRoomM.eventNewChat -= OnNewChat;
        MsgM.RemoveDoneHook("MSG_TAG_CONTENT", gameObject.GetInstanceID().ToString());

        // The trigger lives on ME.user's dbase, which is only touched while ME.isInGame is true.
        if (ME.isInGame) {
            ME.user.dbase.RemoveTriggerField(gameObject.GetInstanceID().ToString());
        }
    }

    void Update() {
        Scheduler.Call(new Scheduler.SafeCallFunc(delegate() {
            if (!inputActive) {
                return;
            }
            // Enter first focuses the input after a 0.1 second timer (see DelayUpdate) when it is
            // not selected, and sends the text when it already is.
            if (Input.GetKeyDown(KeyCode.Return) || Input.GetKeyDown(KeyCode.KeypadEnter)) {
                if (!input.selected) {
                    new Timer("ChatUIUpdate", 0.1f, new Task(DelayUpdate));
                } else {
                    OnSend();
                }
            }
        }));
        
    }

    void Redraw() {
        if (ChatUIM.isBig) {
            big.gameObject.SetActive(true);
            small.gameObject.SetActive(false);
            
            switchBtn.GetComponent<UISprite>().spriteName = "收缩按钮";

            // Big view shows the whole bigMessage list and scrolls to the newest line.
            List<string> l = ChatUIM.bigMessage;
            scrollText.UpdateText(l);
            scrollText.ShowLastText();
        } else {
            big.gameObject.SetActive(false);
            small.gameObject.SetActive(true);

            switchBtn.GetComponent<UISprite>().spriteName = "展开按钮";

            // Small view shows only smallMessage; an empty or null value blanks the label rather
            // than keeping old text.
            string s = ChatUIM.smallMessage;
            if (!string.IsNullOrEmpty(s)) {
                smallText.UpdateText(s);
                smallText.ShowLastText();
            } else {
                smallText.UpdateText(string.Empty);
            }
        }
    }

    void UpdateChat() {
        // With an empty ChatRoomM history there is nothing to show, so the redraw is skipped.
        if (ChatRoomM.History.Count == 0) {
            return;
        }
        Redraw();
    }

    void OnNewChat(LPCValue msg) {
        // Debounce: the first message starts a 0.3 second timer, and later messages are dropped
        // until it fires, so three messages arriving within 0.3 seconds cause one redraw.
        if (timerId > 0) {
            return;
        }
        timerId = (new Timer(string.Empty, 0.3f, new Task((object para, object[] list) => {
            // Unity's overloaded null check; true once this component has been destroyed before
            // the timer fires.
            if (this == null) {
                return;
            }
            timerId = 0;
            UpdateChat();
        }))).id;
    }

    /// <summary>
    /// Appends the cooldown text to whichever list is visible, matching the view chosen by
    /// ChatUIM.isBig.
    /// </summary>
    void ShowCoolDownMsg(string cd) {
        if (ChatUIM.isBig) {
            scrollText.Add(cd);
            scrollText.ShowLastText();
        } else {
            smallText.Add(cd);
            smallText.ShowLastText();
        }
    }

    void OnSend() {
        // Sending on sendType 3 below level 19 returns before the input is cleared, so the text
        // stays in the box.
        if (ChatUIM.sendType == 3 &&
            ME.user.Query<int>("level") < 19) {
            return;
        }

        string text = input.text.Trim();
        // Removes the literal two-character sequence backslash-n, not real line breaks.
        text = text.Replace("\\n", string.Empty);
        // The input is cleared before the empty check and the cooldown check, so text blocked by a
        // cooldown is discarded.
        input.text = string.Empty;
        if (string.IsNullOrEmpty(text)) {
            return;
        }

        // A non-empty canSay string means sending is blocked; the string itself is shown to the
        // user.
        string cd = ChatUIM.canSay;
        if (!string.IsNullOrEmpty(cd)) {
            ShowCoolDownMsg(cd);
            return;
        }

        ChatUIM.Send(text);
    }

    void DelayUpdate(object para, object[] list) {
        // Re-checks selection because the user may have focused the input during the 0.1 second
        // delay.
        if (this == null || input.selected) {
            return;
        }

        UICamera.selectedObject = input.gameObject;
        input.selected = true;
    }
}
