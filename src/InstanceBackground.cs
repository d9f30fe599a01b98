/*
 * Keeps the background under the map camera in x/y while keeping its own z, and on Awake switches
 * the child texture loaders to low quality.
 */
using UnityEngine;

[ExecuteInEditMode]
public class InstanceBackground : MonoBehaviour {

	public Camera mapCamera;


	void Awake () {
		Scheduler.Call (delegate() {
			InstanceTextureLoader[] ts = U3DUtil.GetComponentsInChildren<InstanceTextureLoader> (gameObject);

			foreach (InstanceTextureLoader t in ts) {
				t.ShowLow();
			}

			
		});
	}

	
	void LateUpdate () {
		Scheduler.Call (delegate() {
			transform.position = new Vector3 (mapCamera.transform.position.x, mapCamera.transform.position.y, transform.position.z);
		});
	}
}
