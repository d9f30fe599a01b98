/*
 * Shows up to four duel opponents from DuelM.GetDuelTarget, reusing pooled DuelFighterItem entries
 * under a grid, and refreshes whenever a msg_duel_info hook fires. Slots beyond the target count
 * receive null, which hides them.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using Logic;

public class DuelFighter : MonoBehaviour {
	private const int MAX_FIGHTER_NUM = 4;
	public GameObject itemPrefab;
	public UIGrid grid;
	public UILabel title;

	public List<GameObject> items = new List<GameObject>();

	void Awake() {
		SetFighters();

		MsgM.RegisterDoneHook("msg_duel_info", gameObject.GetInstanceID().ToString(), delegate(string cmd, Logic.LPC.LPCValue para) {
			SetFighters();
		});
	}

	void OnDestroy() {
		MsgM.RemoveDoneHook("msg_duel_info", gameObject.GetInstanceID().ToString());
	}

	public void SetFighters() {
		Logic.LPC.LPCValue val = DuelM.GetDuelTarget();

		// With no targets, only the title changes; existing entries keep what they showed before.
		if (val == null || !val.IsArray || val.AsArray.Count == 0) {
			title.text = "[ffc75a]" + L.DuelFightUI_7;
			return;
		}

		title.text = "[ffc75a]" + L.DuelFightUI_8;
		for (int i = 0; i < MAX_FIGHTER_NUM; ++i) {
			Logic.LPC.LPCValue data = null;
			if (val.AsArray.Count > i) {
				data = val.AsArray[i];
			}

			DuelFighterItem item = null;
			if (i < items.Count) {
				item = items[i].GetComponent<DuelFighterItem>();
			} else {
				GameObject newitem = GameObjectLoader.InstantiateLayer(itemPrefab, grid.transform);
				// Activated before AddComponent, so the item's Awake runs at once and caches its
				// labels before SetFighter uses them.
				newitem.SetActive(true);
				item = newitem.AddComponent<DuelFighterItem>();
				items.Add(newitem);
			}

			item.SetFighter(data);
		}

		grid.Reposition();
	}
}
