/*
 * Shows the player's duel record, the current reward, the reward box state and the time left until
 * DuelM.endTime. Everything except the timer refreshes on each msg_duel_info hook; the timer
 * refreshes every frame. The box opens only when step is above bonus and bonus is below MAX_STEP.
 */
using UnityEngine;
using System;
using Logic;

public class DuelInfo : MonoBehaviour {
	public UILabel timeLabel;
	public UILabel winLabel;
	public UILabel bonusTitle;
	public UILabel bonusLabel;
	public UILabel boxLabel;
	public GameObject box;

	void Awake() {
		bonusTitle.text = string.Format("[ffc75a]" + L.DuelInfo_1);
		SetDuelInfo();

		UpdateRewardBtn();

		// update duel info when it is changed
		MsgM.RegisterDoneHook("msg_duel_info", gameObject.GetInstanceID().ToString(), delegate(string cmd, Logic.LPC.LPCValue para) {
			SetDuelInfo();
			UpdateRewardBtn();
		});

		box.GetComponent<CButton>().ClickHandler += BoxClicked;
	}

	void OnDestroy() {
		MsgM.RemoveDoneHook("msg_duel_info", gameObject.GetInstanceID().ToString());
	}

	private void BoxClicked(GameObject sender) {
		// if you already get last reward
		if (DuelM.GetDeulBonus() >= DuelM.MAX_STEP) {
			return;
		}

		// When step is not above bonus, the box for floor bonus + 1 is still locked.
		if (DuelM.GetDeulStep() <= DuelM.GetDeulBonus()) {
			// show you need win the battle to open the box
			MessageM.ShowMessage(string.Format(L.DuelInfo_2, DuelM.GetDeulBonus() + 1));
			return;
		}

		// get reward
		Logic.Operation.CmdDuelOpenBox.Go();
	}

	public void SetDuelInfo() {
		winLabel.text = string.Format(L.DuelInfo_3, DuelM.GetDuelWin(), DuelM.GetDuelLose());

		string reward = ScriptM.Formula<string>("CALC_DUEL_BONUS", DuelM.GetDeulStep());
		bonusLabel.text = string.Format(reward);

		if (DuelM.GetDeulStep() >= DuelM.MAX_STEP) {
			boxLabel.text = L.DuelInfo_4;
		} else {
			boxLabel.text = string.Format(L.DuelInfo_5, DuelM.GetDeulBonus() + 1);
		}
	}

	void Update() {
		// timeLeft is in seconds; for example, 3725 prints as 01, 02 and 05 for hours, minutes and
		// seconds. ASCII colons in the text are swapped for full-width ones.
		int timeLeft = DuelM.endTime - Logic.Communicate.ServerTime;
		string format = string.Empty;
		if (timeLeft > 0) {
			format = L.DuelInfo_6;
			format = format.Replace(":", "：");
			timeLabel.text = string.Format("[b6ff83]" + format, (timeLeft / 3600).ToString("D2"), (timeLeft % 3600 / 60).ToString("D2"), (timeLeft % 3600 % 60).ToString("D2"));
		} else {
			format = L.DuelInfo_7;
			format = format.Replace(":", "：");
			timeLabel.text = string.Format("[b6ff83]" + format);
		}
	}

	private void UpdateRewardBtn() {
		if (DuelM.GetDeulStep() == 1) {
			box.GetComponent<UISprite>().spriteName = "Box0";
			ShineCtr.StopShine(box);
		} else if (DuelM.GetDeulStep() % 5 == 0) {	// boss openbox can always be open
			if (DuelM.GetDeulStep() <= DuelM.GetDeulBonus()) {
				box.GetComponent<UISprite>().spriteName = "OpenBox0";
				ShineCtr.StopShine(box);
			} else {
				box.GetComponent<UISprite>().spriteName = "Box0";
				ShineCtr.StartShine(box);
			}
		} else {
			if (DuelM.GetDeulStep() <= DuelM.GetDeulBonus()) {
				box.GetComponent<UISprite>().spriteName = "OpenBox1";
				ShineCtr.StopShine(box);
			} else {
				box.GetComponent<UISprite>().spriteName = "Box1";
				ShineCtr.StartShine(box);
			}
		}
	}
}
