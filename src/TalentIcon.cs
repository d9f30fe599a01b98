/*
 * One talent slot. It shows the talent's icon and level, grays out unlearned talents, and plays
 * effects when the level or experience changes. It caches level and exp so that UpdateData can
 * compare them with fresh values from Logic.TalentM.
 */
using UnityEngine;
using System.Collections;

public class TalentIcon : MonoBehaviour
{
	public UILabel levelLabel;
	public UITexture icon;
	public GameObject selectedOb;
	public int id;

	/// <summary>
	/// Shared by every icon, so selecting one can deselect the last.
	/// </summary>
	public static TalentIcon selectedIcon;

	private int exp;
	private int level;

	private GameObject effect;

	public void SetData (IRow row)
	{
		if (row == null) {
			gameObject.SetActive (false);
			exp = 0;
			level = 0;
			return;
		}
		gameObject.SetActive (true);
		int temp = row.Query<int> ("id");
		this.id = temp;
		// The callback checks id against temp, so a texture arriving after the slot was given
		// another row is not applied.
		ResourceCtr.DownLoad ("Textures/skillIcon/skillicon_" + row.Query<int> ("icon").ToString (), (ob) => {
			if (icon != null && id == temp)
				icon.mainTexture = ob as Texture;
		}, ResourceCtr.PRIORITY.NORMAL);
		level = Logic.TalentM.GetTalentLevel (id);
		exp = Logic.TalentM.GetTalentExp (id);
		UpdateData ();
	}


	public void UpdateData ()
	{
		int curLevel = Logic.TalentM.GetTalentLevel (id);
		int curExp = Logic.TalentM.GetTalentExp (id);

		if (curLevel == 0) {
			levelLabel.text = string.Empty;
			GrayCtr.StartGray (gameObject);
			TransparentCtr.StartTransparent (gameObject);
			this.selectedOb.GetComponent<UISprite> ().color = new Color (1f, 1f, 1f, 1f); 
		} else {
			levelLabel.text = Logic.TalentM.GetTalentLevel (id).ToString ();
			TransparentCtr.StopTransparent (gameObject);
			GrayCtr.StopGray (gameObject);
		}
		// A level change plays the level-up effect and takes precedence. Only when the level is
		// unchanged does an exp change play the exp effect.
		if (level != curLevel) {
			level = curLevel;
			ScaleFade.Get (icon.gameObject).StartFade ();
			Coroutine.DispatchService (PlayLevelUp (), gameObject);
		} else if (curExp != exp) {
			exp = curExp;
			if (TalentUI.singleton != null && TalentUI.singleton.effect != null) {
				Coroutine.DispatchService (PlayerEffect (), gameObject);
			}
		}

		if (selectedIcon == this) {
			TalentUI.singleton.infoPanel.UpdateText (Logic.TalentM.GetTalentDesc (id));
		}
	}

	IEnumerator PlayerEffect ()
	{
		// The effect object is created once and reused; without an Animation the coroutine stops
		// before showing the exp hint.
		if (effect == null) {
			effect = GameObjectLoader.InstantiateLayer (TalentUI.singleton.effect, transform);
		}
		Animation ani = effect.GetComponent<Animation> ();
		if (ani == null)
			yield break;

		GameObject exp = GameObjectLoader.InstantiateLayer (TalentUI.singleton.exp, transform);
		exp.SetActive (true);
		HUDHint hud = HUDHint.Get (exp);
		hud.distance = 30.0f;
		hud.speed = 1.0f;
		hud.MoveUp ();

		if (ani.isPlaying)
			ani.Stop ();
		ani.Play ();
	}

	IEnumerator PlayLevelUp ()
	{
		GameObject levelUp = GameObjectLoader.InstantiateLayer (TalentUI.singleton.LevelUp, transform);
		levelUp.SetActive (true);
		HUDHint hud = HUDHint.Get (levelUp);
		hud.distance = 30.0f;
		hud.speed = 1.0f;
		hud.MoveUpAndScale ();

		yield return null;
	}

	private void OnClick ()
	{
		// Deselects the previous icon before marking this one and showing its description.
		if (selectedIcon != null) {
			selectedIcon.SetSelected (false);
		}
		selectedIcon = this;
		SetSelected (true);
		TalentUI.singleton.infoPanel.UpdateText (Logic.TalentM.GetTalentDesc (id));
	}

	public void SetSelected (bool selected)
	{
		selectedOb.SetActive (selected);
	}
}
