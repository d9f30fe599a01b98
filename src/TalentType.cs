/*
 * One talent group entry in the list. It shows the group's name, icon and completion bar, and
 * keeps the single selected group in a static field. Selecting a group tells TalentUI, and
 * clicking the selected group again shows the group's description instead.
 */
using UnityEngine;

public class TalentType : MonoBehaviour
{
	public UITexture icon;
	public UILabel progress;
	public UILabel talentName;
	public UISprite progressBar;
	public GameObject selectedOb;
	public int groupID;

	public static TalentType selectedType;

	public void SetData (IRow row)
	{
		groupID = row.Query<int> ("id");
		string name = row.Query < string > ("name") + L.TalentType_1;
		this.talentName.text = name;
		ResourceCtr.DownLoad ("Textures/skillIcon/skillicon_" + row.Query<int> ("icon").ToString (), (ob) => {
			
			// The name check stops a late texture from landing after the entry was set to another
			// group.
			if (icon != null && name == talentName.text)
				icon.mainTexture = ob as Texture;
		}, ResourceCtr.PRIORITY.NORMAL);
		UpdateData ();
	}

	public void UpdateData ()
	{
		int comp = Logic.TalentM.GetTalentTypeComplete (groupID);
		Vector3 scale = progressBar.transform.localScale;
		// The bar covers the part not yet completed. Example: 25% complete gives an x-scale of 75
		// * 202 / 100 = 151.5, and 100% gives 0.
		progressBar.transform.localScale = new Vector3 ((100 - comp) * 202f / 100f, scale.y, scale.z);
		progress.text = comp + "%";
	}

	private void OnClick ()
	{
		// A second click on the selected group shows the group description and clears any selected
		// talent icon.
		if (selectedType == this) { //double click
			TalentUI.singleton.infoPanel.UpdateText (Logic.TalentM.GetTalentTypeDesc (groupID));
			if (TalentIcon.selectedIcon != null) {
				TalentIcon.selectedIcon.SetSelected (false);
				TalentIcon.selectedIcon = null;
			}
			return;
		}

		if (selectedType != null) {
			selectedType.SetSelected (false);
		}
		selectedType = this;
		SetSelected (true);
		TalentUI.singleton.TalentTypeSelected (groupID);
	}

	public void SetSelected (bool selected)
	{
		selectedOb.SetActive (selected);
	}
}
