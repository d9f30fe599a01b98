/*
 * Each frame, turns the object so its forward axis points at the main camera, which is picked up
 * in Start.
 */
using UnityEngine;

public class CameraFacingBillboard : MonoBehaviour {
	public Camera cameraToLookAt;
	void Start()
	{
		cameraToLookAt = Camera.main;
	}
	void Update() {
		Scheduler.Call(
			new Scheduler.SafeCallFunc(
				delegate() 
				{
					transform.LookAt(cameraToLookAt.transform.position); 
				}
			)
		);
	}
}
