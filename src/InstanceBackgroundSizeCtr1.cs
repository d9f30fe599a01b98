/*
 * Scales the background once to cover the screen: 1024x768 times 1.1 up to 4:3, and wider screens
 * scale up by their aspect ratio.
 */
using UnityEngine;

[ExecuteInEditMode]
public class InstanceBackgroundSizeCtr1 : MonoBehaviour {

	void Update()
	{
		Scheduler.Call (delegate(){
			float width = Screen.width;
			float height = Screen.height;
			
			//4:3以下
			if (width / height <= 4f/3f) {
				transform.localScale = new Vector3 (1024 * 1.1f, 768 * 1.1f, transform.localScale.z);
			} else {
				// On a 16:9 screen, scale2 = (16/9)/(4/3) ≈ 1.333, giving about 1502x1126.
				float scale2 = width * 768f / height / 1024f;
				transform.localScale = new Vector3 ( 1024 * scale2 * 1.1f, 768 * scale2 * 1.1f, transform.localScale.z);
			}
		});
		
		enabled = false;
	}
}
