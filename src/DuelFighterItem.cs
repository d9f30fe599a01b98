/*
 * Renders one duel opponent's name, level, win-loss record and portrait from an LPC mapping. When
 * given no mapping, it resets its fields and hides itself.
 */
using UnityEngine;
using System;
using Logic;
using Logic.LPC;

public class DuelFighterItem : MonoBehaviour {
	UILabel nameLabel;
	UILabel level;
	UILabel win;
	UITexture icon;

	Texture emptyIcon;

	void Awake() {
		nameLabel = U3DUtil.FindChild(gameObject, "Name").GetComponent<UILabel>();
		level = U3DUtil.FindChild(gameObject, "Level").GetComponent<UILabel>();
		win = U3DUtil.FindChild(gameObject, "Win").GetComponent<UILabel>();
		icon = U3DUtil.FindChild(gameObject, "Icon").GetComponent<UITexture>();

		// Keeps the prefab's starting texture so it can be restored when the slot is emptied.
		emptyIcon = icon.mainTexture;
	}
	
	public void SetFighter(LPCValue data) {
		if (data == null || !data.IsMapping) {
			nameLabel.text = string.Empty;
			level.text = string.Empty;
			win.text = string.Empty;
			icon.mainTexture = emptyIcon;

			gameObject.SetActive(false);
			return;
		}

		gameObject.SetActive(true);
		nameLabel.text = "[b6ff83]" + data.AsMapping["name"].AsString;
		level.text = data.AsMapping["level"].AsString;
		win.text = string.Format("[ffc75a]" + L.DuelFightUI_9, data.AsMapping["win"].AsInt, data.AsMapping["lose"].AsInt);

		// load icon picture
		string iconPath = string.Empty;
		// A positive portrait_id selects a portrait icon; otherwise the style value selects a
		// small icon.
		if (data.AsMapping.ContainsKey("portrait_id") && data.AsMapping["portrait_id"].AsInt > 0) {
			iconPath = TextureLoader.GetPlayerPortraitIcon(data.AsMapping["portrait_id"].AsInt);
		} else {
			iconPath = TextureLoader.GetPlayerSmallIcon(data.AsMapping["style"].AsInt);
		}

		ResourceCtr.DownLoad(iconPath, delegate(UnityEngine.Object ob) {
			// The download may finish after this object is destroyed, so a missing icon ends the
			// callback.
			if (icon == null) {
				return;
			}
			icon.mainTexture = ob as Texture;
		});
	}
}
