/*
 * One row of a level-up list, with two text labels and a downward slide tween.
 */
using UnityEngine;

public class LevelUPContent : MonoBehaviour {

	
	
	public UILabel LabelFrom;
	public UILabel LabelTo;
	
	public float delayTime = 0.05f;
	
	static float distance = 28;

	public string ContentFrom
	{
		set { LabelFrom.text = value; }
	}

	public string ContentTo
	{
		set { LabelTo.text = value; }
	}

	public void DoAction(int index)
	{
		// Row index n slides n*28 units down after n*delayTime seconds, so index 3 moves 84 units
		// starting at 0.15 s by default.
		float distance1 = index * distance;
		Vector3 form = gameObject.transform.localPosition;
		Vector3 to = new Vector3(form.x, form.y - distance1, form.z);
		
		iTween.ValueTo (gameObject, iTween.Hash("from", form, "to", to, "time", 0.05f, "delay", delayTime * (index), "easetype", iTween.EaseType.easeInExpo, "onupdate", "OnUpdateEventHandler"));
	}



	void OnUpdateEventHandler(Vector3 v)
	{
		gameObject.transform.localPosition = v;
	}
}
