/*
 * Runs the duel tower screen. It switches the music, attaches a background and an info panel under
 * the Panel child, and fills the panel with return and fight buttons, a chat button from level 20,
 * and gem and money readouts. Message hooks keyed by the object's instance id show the ranking
 * view and refresh the fight button. New chat messages of three channel types are mirrored into
 * the panel's scroll text. OnDestroy removes those hooks and the chat handler.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using Logic;
using static Logic.Operation;

public class DuelFightUI : MonoBehaviour {
	public static DuelFightUI singleton;

	public GameObject rankBtn;

	public GameObject top;
	public UILabel title;
	
	public Texture returnTex;
	public Texture fightTex;
	public Texture chatTex;
	
	public Texture gemTex;
	public Texture moneyTex;

	[HideInInspector]
	public ScrollInfoPanel infoPanel;

	private List<int> chatTypes;

	void Awake() {
		singleton = this;
        SoundPlay.Stop(false);
		SoundPlay.Play(SoundPlay.GetSoundFile("fight_tower"), true, false, SoundPlay.SoundPlayMode.QUEUE);
		title.text = "[ffc75a]" + L.DuelFightUI_1;

		// add background
		GameObject background = ResourceLoader<UnityEngine.GameObject, DefaultParser>.RawObject("prefabs/Background");
		GameObjectLoader.InstantiateLayer(background, transform.FindChild("Panel"));
		
		// add info panel
		GameObject targetPanel = ResourceLoader<UnityEngine.GameObject, DefaultParser>.RawObject("prefabs/InfoPanel");
		GameObject _infoPanel = GameObjectLoader.InstantiateLayer(targetPanel, transform.FindChild("Panel"));
		infoPanel = _infoPanel.GetComponent<ScrollInfoPanel>();
		infoPanel.scrollText.maxWidth = 600;

		// init buttons shown
		InitButtons();

		// when top button clicked, process it
		MsgM.RegisterDoneHook("msg_duel_top", gameObject.GetInstanceID().ToString(), delegate(string cmd, Logic.LPC.LPCValue para) {
			if (top != null) {
				top.SetActive(true);
			}
		});

		MsgM.RegisterDoneHook("msg_duel_info", gameObject.GetInstanceID().ToString(), delegate(string cmd, Logic.LPC.LPCValue para) {
			UpdateButtons();
		});

		InitChatType();
		ChatRoomM.eventNewChat += OnNewChat;
		OnNewChat(null);

		// rank button
		rankBtn.GetComponent<CButton>().ClickHandler += RankBtnClicked;
	}

    void OnDestroy()
    {
		MsgM.RemoveDoneHook("msg_duel_top", gameObject.GetInstanceID().ToString());
		MsgM.RemoveDoneHook("msg_duel_info", gameObject.GetInstanceID().ToString());
		ChatRoomM.eventNewChat -= OnNewChat;
		// set world_map
		ME.dbase.Set("world_map", 5);
    }

	private void InitChatType() {
		if (chatTypes == null) {
			chatTypes = new List<int>() {
				10,
				8,
				7
			};
		}
	}

	private void OnNewChat(Logic.LPC.LPCValue msg) {
		infoPanel.UpdateText(ChatUIM.GetChatMsgByType(chatTypes));
		infoPanel.scrollText.ShowLastText();
	}


	private void InitButtons() {
		// return button
		infoPanel.AddButton(returnTex, delegate(int index) {
			CmdDuelQuit.Go();
		});

		// Fight with others
		infoPanel.AddButton(fightTex, delegate(int index) {
			// Fighting is refused while step exceeds bonus, which is the state in which DuelInfo
			// lets the box be opened. It is also refused once step reaches MAX_STEP.
			if (DuelM.GetDeulStep() > DuelM.GetDeulBonus()) {
				MessageM.ShowMessage(L.DuelFightUI_2);
				return;
			}

			if (DuelM.GetDeulStep() == DuelM.MAX_STEP) {
				MessageM.ShowMessage(L.DuelFightUI_3);
				return;
			}

			// While the cooldown has not run out, the player is asked to pay COST.DUEL_CLEAR_TIME.
			// Confirming sends CmdDuelFight with 1 instead of 0.
			if (DuelM.GetFightTime() > Communicate.ServerTime) {
				MenuFactory.ShowBoolDialog(string.Format(L.DuelFightUI_4, COST.DUEL_CLEAR_TIME), L.DuelFightUI_5, delegate(GameObject dialog) {
					CmdDuelFight.Go(1);
				});
				return;
			}

			CmdDuelFight.Go(0);
		});

		if (ME.user.QueryAttrib("level") >= 20) {
			// send chat to world channel
			infoPanel.AddButton(chatTex, delegate(int index) {
				TypeChatDialog.ShowChatDialog(L.CHATDIALOG_1, delegate(string text, int sandType) {
					OnSend(text, sandType);
				});

				OnNewChat(null);
			});
		}

		InvokeRepeating("ShowCoolDown", 0, 0.2f);
		ShowCoolDown();

		// show gem cost
		infoPanel.AddAttribInfo("gem", gemTex);

		// show money
		infoPanel.AddAttribInfo("money", moneyTex);

		UpdateButtons();
	}

	/// <summary>
	/// Index 1 is the fight button, because InitButtons adds return first and fight second. This
	/// method repeats every 0.2 s from InitButtons and cancels itself once the fight time has
	/// passed, so a new cooldown needs a new InvokeRepeating.
	/// </summary>
	public void ShowCoolDown() {
		if (!infoPanel.isExsitButton(1)) {
			return;
		}

		if (DuelM.GetFightTime() >= Communicate.ServerTime) {
			TimeSpan span = GameUtil.GetTimeSpan(DuelM.GetFightTime());
			// Only minutes and seconds are shown, each padded to two digits; any hours in the span
			// are dropped.
			infoPanel.SetButtonString(1, string.Format(L.DuelFightUI_6, span.Minutes.ToString("D2"), span.Seconds.ToString("D2")));
		} else {
			infoPanel.ClearButtonCost(1);
			CancelInvoke("ShowCoolDown");
		}
	}

	private void UpdateButtons() {
		Logic.LPC.LPCValue val = DuelM.GetDuelTarget();
		// The fight button is enabled only when at least one duel target exists.
		if (val == null || !val.IsArray || val.AsArray.Count == 0) {
			infoPanel.EnableButton(1, false, false);
		} else {
			infoPanel.EnableButton(1, true, false);
		}
	}

	private void OnSend(string text, int sandType) {
		// remove invalidate characters
		text = text.Trim();
		// The verbatim string removes the two characters backslash and n, not real newline
		// characters.
		text = text.Replace(@"\n", string.Empty);

		if (string.IsNullOrEmpty(text)) {
			return;
		}

		// check if player can say
		string cantSayReason = ChatUIM.canSay;
		// A non-empty canSay reason blocks sending for every sandType except 1.
		if (!string.IsNullOrEmpty(cantSayReason) && sandType != 1) {
			infoPanel.AddString(cantSayReason);
			return;
		}

		ChatUIM.Send(text, sandType);
	}

	private void RankBtnClicked(GameObject sender) {
		CmdDuelTop.Go();
	}
}
