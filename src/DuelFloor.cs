/*
 * Shows a window of duel tower floors around the player's current step, highlights the current
 * floor, and redraws on each msg_duel_info hook.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using Logic;

public class DuelFloor : MonoBehaviour {
	public UILabel label;
	public UITexture tower;

	public List<GameObject> floors;

	void Awake() {
		if (DuelM.GetDeulStep() > 10) {
			label.text = "[ffc75a]" + L.DuelFloor_1;
		} else {
			label.text = "[ffc75a]" + L.DuelFloor_2;
		}

		UpdateFloor();

		// update floor when it is changed
		MsgM.RegisterDoneHook("msg_duel_info", gameObject.GetInstanceID().ToString(), delegate(string cmd, Logic.LPC.LPCValue para) {
			UpdateFloor();
		});

		ResourceCtr.DownLoad("Textures/monsterHalfIcon/monsterhalficon_31022", delegate(UnityEngine.Object ob) {
			if (tower != null) {
				tower.mainTexture = ob as Texture;
			}
		});
	}

	void OnDestroy() {
		MsgM.RemoveDoneHook("msg_duel_info", gameObject.GetInstanceID().ToString());
	}

	public void UpdateFloor() {
		int step = DuelM.GetDeulStep();
		// Rounds down to the first floor of a block of five. Step 7 gives 6 / 5 * 5 + 1 = 6, and
		// step 5 gives 1. Step 0 also gives 1, because integer division truncates -1 / 5 to 0.
		int start = (step - 1) / 5 * 5 + 1;

		for (int i = 0; i < floors.Count; ++i) {
			GameObject floor = floors[i];

			floor.GetComponentInChildren<UILabel>().text = string.Format(L.DuelFloor_3, start + i);

			// Floors are labelled start + i, so the length of the floors list sets how many are
			// shown.
			if (start + i == step) {
				floor.GetComponentInChildren<UILabel>().text = string.Format("[ffc75a]" + L.DuelFloor_3, start + i);
				U3DUtil.FindChild(floor, "Hint").SetActive(true);
			} else {

				floor.GetComponentInChildren<UILabel>().text = string.Format(L.DuelFloor_3, start + i);
				U3DUtil.FindChild(floor, "Hint").SetActive(false);
			}
		}
	}
}
