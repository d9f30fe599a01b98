/*
 * On Start, has the sibling InstanceEffectEditor show its effects when the device is high-end and
 * effects are enabled.
 */
using UnityEngine;

[RequireComponent (typeof(InstanceEffectEditor))]
public class InstanceEffectLoader : MonoBehaviour {


	void Start () {
		Scheduler.Call (delegate() {
			if (PhoneTool.IsHigh && Logic.GameSetting.showEffect) {
				GetComponent<InstanceEffectEditor> ().Show ();
			}
		});
	}

}
