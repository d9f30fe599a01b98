/*
 * Shows one talent group. SetTalentType fills the fixed TalentIcon slots from the group's rows and
 * shows its completion percent, and UpdateTalents refreshes both in place later. Reaching 100%
 * clears TalentUI.singleton.isUpgrading.
 */
using UnityEngine;
using System.Collections.Generic;

public class TalentDetail : MonoBehaviour
{
	public UILabel complete;
	public List<TalentIcon> talents;

	private int groupID;

	public void SetTalentType (int id)
	{
		groupID = id;
		List<IRow> rows = Logic.TalentM.GetTalentByGroupID (id);

		// Extra slots receive null and hide themselves; for example, 3 rows in 5 slots hides the
		// last 2.
		for (int i = 0; i < talents.Count; i++) {
			if (i < rows.Count) {
				talents [i].SetData (rows [i]);
			} else {
				talents [i].SetData (null);
			}
		}
		int comp = Logic.TalentM.GetTalentTypeComplete (id);
		complete.text = comp + "%";
		if (comp == 100 && TalentUI.singleton != null) {
			TalentUI.singleton.isUpgrading = false;
		}
	}

	public void UpdateTalents ()
	{
		foreach (TalentIcon icon in talents) {
			icon.UpdateData ();
		}
		int comp = Logic.TalentM.GetTalentTypeComplete (groupID);
		complete.text = Logic.TalentM.GetTalentTypeComplete (groupID) + "%";
		if (comp == 100 && TalentUI.singleton != null) {
			TalentUI.singleton.isUpgrading = false;
		}
	}
}
