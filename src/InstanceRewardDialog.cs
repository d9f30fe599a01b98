/*
 * Shows one instance reward in a dialog and reports its dismissal. SetReward reads the mapping's
 * "bonus_type" and, per type, starts an icon download, picks a title texture from titleTex and
 * writes the amount or item name into itemInfo. A click clears the static isShow flag, fires the
 * static confirmBtnClicked event once and destroys the dialog. Awake records the newest instance
 * in the static singleton field.
 */
using UnityEngine;
using Logic;
using Logic.LPC;

public class InstanceRewardDialog : MonoBehaviour {
	public delegate void Confirm();
	/// <summary>
	/// Static and one-shot: OnClick fires it and then sets it to null, so listeners must subscribe
	/// again for every dialog shown.
	/// </summary>
	public static event Confirm confirmBtnClicked;

	public static InstanceRewardDialog singleton = null;
	public GameObject icon;
	public StyledText itemInfo;
	public GameObject title;
	/// <summary>
	/// Indexed by reward type: 0 for money, faith, sp and lineage_point, 1 for exp, 2 for gem and 3
	/// for score, so it needs at least four entries.
	/// </summary>
	public Texture[] titleTex;
	public static bool isShow;

	void Awake()
	{
		singleton = this;
	}
	
	void OnClick()
	{
		isShow = false;

		// The event is cleared only after it fires, so a listener that subscribes inside the
		// callback is removed along with the rest.
		if (confirmBtnClicked != null)
		{
			confirmBtnClicked();

			confirmBtnClicked = null;
		}
						
		Destroy(gameObject);
	}

	public void SetReward(LPCValue reward)
	{
		// Rewards that are not a mapping, or are an empty mapping, leave the dialog unchanged; a
		// "bonus_type" outside the cases below also changes nothing.
		if (!reward.IsMapping || reward.AsMapping.Count == 0) return;
		
		string rewardType = reward.AsMapping["bonus_type"].AsString;
		
		switch (rewardType)
		{
		case "money":
			ResourceCtr.DownLoad(TextureLoader.GetItemIconTexture("money"), delegate(UnityEngine.Object texture) {
				// The download finishes later, so the icon may already be gone along with the
				// dialog; the check skips the texture in that case.
				if (icon != null)
					icon.renderer.material.mainTexture = texture as Texture;
			});
			title.renderer.material.mainTexture = titleTex[0];
			itemInfo.refreshText("+" + reward.AsMapping["amount"].AsInt.ToString());
			break;
		
		case "faith":
			ResourceCtr.DownLoad(TextureLoader.GetItemIconTexture("faith"), delegate(UnityEngine.Object texture) {
				if (icon != null)
					icon.renderer.material.mainTexture = texture as Texture;
			});
			title.renderer.material.mainTexture = titleTex[0];
			itemInfo.refreshText("+" + reward.AsMapping["amount"].AsInt.ToString());
			break;
		
		case "sp":
			ResourceCtr.DownLoad(TextureLoader.GetItemIconTexture("sp"), delegate(UnityEngine.Object texture) {
				if (icon != null)
					icon.renderer.material.mainTexture = texture as Texture;
			});
			title.renderer.material.mainTexture = titleTex[0];
			itemInfo.refreshText("+" + reward.AsMapping["amount"].AsInt.ToString());
			break;
			
		case "lineage_point":
			ResourceCtr.DownLoad(TextureLoader.GetItemIconTexture("lineage_point"), delegate(UnityEngine.Object texture) {
				if (icon != null)
					icon.renderer.material.mainTexture = texture as Texture;
			});
			title.renderer.material.mainTexture = titleTex[0];
			itemInfo.refreshText("+" + reward.AsMapping["amount"].AsInt.ToString());
			break;
		
		case "exp":
			ResourceCtr.DownLoad(TextureLoader.GetItemIconTexture("exp"), delegate(UnityEngine.Object texture) {
				if (icon != null)
					icon.renderer.material.mainTexture = texture as Texture;
			});
			title.renderer.material.mainTexture = titleTex[1];
			itemInfo.refreshText("+" + reward.AsMapping["amount"].AsInt.ToString());
			break;
		
		case "gem":
			ResourceCtr.DownLoad(TextureLoader.GetItemIconTexture("gem"), delegate(UnityEngine.Object texture) {
				if (icon != null)
					icon.renderer.material.mainTexture = texture as Texture;
			});
			title.renderer.material.mainTexture = titleTex[2];
			itemInfo.refreshText("+" + reward.AsMapping["amount"].AsInt.ToString());
			break;

		case "score":
			ResourceCtr.DownLoad(TextureLoader.GetItemIconTexture("score"), delegate(UnityEngine.Object texture) {
				if (icon != null)
					icon.renderer.material.mainTexture = texture as Texture;
			});
			title.renderer.material.mainTexture = titleTex[3];
			int score = reward.AsMapping["amount"].AsInt;
			// Sign comes from the raw score, digits from its absolute value: -15 gives "-15", 0
			// and 15 give "+0" and "+15".
			string scoreType = "";
			if (score >= 0) scoreType = "+";
			else scoreType = "-";

			itemInfo.refreshText(scoreType + Mathf.Abs(score).ToString());
			break;
		
		case "item":
			int class_id = reward.AsMapping["class_id"].AsInt;
			ResourceCtr.DownLoad(TextureLoader.GetItemIconTexture(class_id), delegate (UnityEngine.Object texture) {
				if (icon != null)
					icon.renderer.material.mainTexture = texture as Texture;
			});

			int amount = reward.AsMapping["amount"].AsInt;

				// Colour prefix stays "#1" unless the item has a "color" property, which ColorLPC
				// turns into a colour string.
				string colorStr = "#1";
				if (PropertyM.BasicQuery(class_id, "color") != null)
					colorStr = ColorLPC.GetColorString(PropertyM.BasicQuery(class_id, "color").AsInt);
				
				// The count is appended only for stacks: amount 3 shows name followed by "x3",
				// amount 1 shows the name alone.
				if (amount > 1)
					itemInfo.refreshText(colorStr + ItemM.GetItemName(class_id) + "x" + amount.ToString());
				else
					itemInfo.refreshText(colorStr + ItemM.GetItemName(class_id));
			break;
		}
	}
}
