/*
 * Drives one pass-reward button in an instance panel. It shows progress against the round count
 * and lights a hint effect when a group bonus can be claimed. On click it fills the shared info
 * area with the bonus list and a claim button. Panel data comes from whichever of InstancePanel2,
 * AbyssAdventure or DemonCity has a live instance, checked in that order everywhere. OnClick,
 * SetInfo, GetProgress and OnBonus all read the cached data and the localized status string, so
 * Awake must have run before them. Claiming a bonus re-runs OnClick after a delay to rebuild the
 * panel.
 */
using System;
using System.Collections;
using System.Collections.Generic;

using UnityEngine;

using Logic;
using Logic.LPC;

public class InstancePass : MonoBehaviour
{
	/// <summary>
	/// Set in the inspector and replaced by its localized text in Awake; every later comparison
	/// with the L constants depends on that replacement.
	/// </summary>
	public string status;

	public GameObject Nmask;
	public GameObject Amask;
	public GameObject Pmask;

	public UILabel progress;

	/// <summary>
	/// Cached from the active panel by SetData; stays null until some panel instance exists, and
	/// OnClick returns early in that case.
	/// </summary>
	private InstancePanel_Data data;
	/// <summary>
	/// Button added to the panel's info area. The bonus-click delegates read this field when
	/// clicked, not when created, so they act on the most recently added button.
	/// </summary>
	private GameObject BonusBtn;

	private void Awake()
	{
		status = L._(status);
	}

	public void Redraw()
	{
		SetData();

		// Example: progress 3 of 5 rounds gives gray text and no hint. 5 of 5 with the bonus
		// unclaimed gives white text and a playing hint, and 5 of 5 claimed gives yellow. Progress
		// above the round count leaves color and hint as they were; the text still reads e.g. 6/5.
		int p = GetProgress();
		int c = data.RoundCount;
		if (p < c)
		{
			progress.color = Color.gray;
			BtnEffectHint hint = BtnEffectHint.Get(gameObject);
			if (hint.isPlaying)
				hint.Stop();
		}
		else if (p == c)
		{
			if (data.HasRevAllBonus(status))
			{
				progress.color = Color.yellow;
				BtnEffectHint hint = BtnEffectHint.Get(gameObject);
				if (hint.isPlaying)
					hint.Stop();
			}
			else
			{
				progress.color = Color.white;
				BtnEffectHint hint = BtnEffectHint.Get(gameObject);
				if (!hint.isPlaying)
					hint.Play();
			}
		}

		progress.text = string.Format("{0}/{1}", p, c);
	}

	private void OnClick()
	{
		// The panel may not have existed when Redraw last ran, so data is fetched lazily here.
		if (data == null) SetData();

		if (InstancePanel2.instance == null && AbyssAdventure.instance == null && DemonCity.instance == null
			|| data == null) return;

		if (InstancePanel2.instance != null)
		{
			// Selected is reset to -1 and a close button added on the same panel that SetData
			// reads from, keeping the three-way priority consistent.
			InstancePanel2.instance.Selected = -1;
			InstancePanel2.instance.AddCloseButton();
		}
		else if (AbyssAdventure.instance != null)
		{
			AbyssAdventure.instance.Selected = -1;
			AbyssAdventure.instance.AddCloseButton();
		}
		else if (DemonCity.instance != null)
		{
			DemonCity.instance.Selected = -1;
			DemonCity.instance.AddCloseButton();
		}

		if (data.AllBonusEnable(status))
		{
			if (InstancePanel2.instance != null)
			{
				// The delegate stops the icon hint only after OnBonus has scheduled a refresh of
				// this view.
				BonusBtn = InstancePanel2.instance.info.AddButton(
					InstancePanel2.instance.btBonus,
					delegate(int index) { OnBonus(); BtnEffectHint hint = BtnEffectHint.Get(BonusBtn.transform.FindChild("icon").gameObject); if (hint.isPlaying) hint.Stop(); }
				);
			}
			else if (AbyssAdventure.instance != null)
			{
				BonusBtn = AbyssAdventure.instance.info.AddButton(
					AbyssAdventure.instance.btBonus,
					delegate(int index) { OnBonus(); BtnEffectHint hint = BtnEffectHint.Get(BonusBtn.transform.FindChild("icon").gameObject); if (hint.isPlaying) hint.Stop(); }
				);
			}
			else if (DemonCity.instance != null)
			{
				BonusBtn = DemonCity.instance.info.AddButton(
					DemonCity.instance.btBonus,
					delegate(int index) { OnBonus(); BtnEffectHint hint = BtnEffectHint.Get(BonusBtn.transform.FindChild("icon").gameObject); if (hint.isPlaying) hint.Stop(); }
				);
			}

			// Starts the hint on the button's icon child so the claimable bonus stays highlighted
			// until it is clicked.
			if (BonusBtn != null)
			{
				BtnEffectHint hint = BtnEffectHint.Get(BonusBtn.transform.FindChild("icon").gameObject);
				if (!hint.isPlaying)
					hint.Play();
			}
		}

		// Exactly one of the three masks is shown for the three matched statuses; any other status
		// leaves the masks unchanged.
		if (status.Equals(L.InstancePass_2))
		{
			Nmask.SetActive(true);
			Amask.SetActive(false);
			Pmask.SetActive(false);
		}
		else if (status.Equals(L.InstancePass_3))
		{
			Nmask.SetActive(false);
			Amask.SetActive(true);
			Pmask.SetActive(false);
		}
		else if (status.Equals(L.InstancePass_4))
		{
			Nmask.SetActive(false);
			Amask.SetActive(false);
			Pmask.SetActive(true);
		}

		SetInfo();
	}

	private int GetProgress()
	{
		// Any status other than the two matched here falls through to perfect progress.
		if (status == L.InstancePass_5) return data.NormalProgress;
		else if (status == L.InstancePass_6) return data.AdvProgress;
		else return data.PerfectProgress;
	}

	/// <summary>
	/// Builds one localized line for the info area from the bonus mapping of this instance and
	/// status, with color tags chosen by progress.
	/// </summary>
	private void SetInfo()
	{
		LPCValue lv = InstanceM.GetInstanceBonus(data.EnName, status);
		if (lv == null || !lv.IsMapping || lv.AsMapping == null) return;

		string info = string.Empty;
		// A mapping {a:10, b:5} with both names resolvable yields A+10 B+5: entries before the
		// last get a trailing space. Keys with no display name are skipped.
		int i = 0;
		foreach (string key in lv.AsMapping.Keys)
		{
			string name = RewardM.GetTargetName(key);
			if (string.IsNullOrEmpty(name)) continue;

			if (i <= lv.AsMapping.Count - 2)
				info += string.Format("{0}+{1} ", name, lv.AsMapping[key].AsInt);
			else
				info += string.Format("{0}+{1}", name, lv.AsMapping[key].AsInt);

			i++;
		}

		string c1 = string.Empty;
		string c2 = string.Empty;
		string c3 = string.Empty;
		// c3 tags the status text by status value. c1 grays the header while rounds remain, and c2
		// grays the reward list when all rounds are done but unclaimed. c1 and c2 stay empty once
		// the bonus was received.
		if (status.Equals(L.InstancePass_7)) c3 = "[46bfb8]";
		else if (status.Equals(L.InstancePass_8)) c3 = "[ffc75a]";
		else if (status.Equals(L.InstancePass_9)) c3 = "[df624d]";
		else c3 = "[46bfb8]";
		if (GetProgress() < data.RoundCount)
		{
			c1 = "[8e8e8e]";
		}
		else if (GetProgress() == data.RoundCount && !data.HasRevAllBonus(status))
		{
			c1 = string.Empty;
			c2 = "[8e8e8e]";
		}
		else if (data.HasRevAllBonus(status))
		{
			c2 = string.Empty;
		}

		List<string> content = new List<string>();
		content.Add(string.Format(L.InstancePass_10, c3, c1, status, data.CnName, c2, info));
		if (InstancePanel2.instance != null)
		{
			InstancePanel2.instance.info.UpdateText(content);
		}
		else if (AbyssAdventure.instance != null)
		{
			AbyssAdventure.instance.info.UpdateText(content);
		}
		else if (DemonCity.instance != null)
		{
			DemonCity.instance.info.UpdateText(content);
		}
	}

	private void OnBonus()
	{
		// Does nothing when no group bonus is claimable for this status.
		if (!data.AllBonusEnable(status)) return;

		data.RecvGroupBonus(status);
		// The refresh coroutine is bound to this GameObject and calls OnClick after
		// WaitForMSeconds(1000f), rebuilding the info text and button from the updated data.
		Coroutine.DispatchService(RefreshInfo(), this.gameObject);
	}

	private IEnumerator RefreshInfo()
	{
		yield return new WaitForMSeconds(1000f);
		OnClick();
	}

	void InstancePanelItemSelected()
	{
		if (data == null) SetData();

		// Hides all masks and sets this button's hint from the bonus state alone, unlike Redraw,
		// which also weighs progress.
		Nmask.gameObject.SetActive(false);
		Amask.gameObject.SetActive(false);
		Pmask.gameObject.SetActive(false);
		BtnEffectHint hint = BtnEffectHint.Get(gameObject);
		if (data != null && data.AllBonusEnable(status))
		{
			if (!hint.isPlaying)
				hint.Play();
		}
		else if (hint.isPlaying)
			hint.Stop();
	}
	
	private void SetData()
	{
		// If no panel instance exists, data keeps its previous value, which may be null.
		if (InstancePanel2.instance != null)
			data = InstancePanel2.instance.data;
		else if (AbyssAdventure.instance != null)
			data = AbyssAdventure.instance.data;
		else if (DemonCity.instance != null)
			data = DemonCity.instance.data;
	}
}
