/*
 * Sizes one half of a two-piece background once. A piece with a positive x scale is the left half
 * at the origin and shifts its parent left by half its width. A piece with a negative x scale is
 * the mirrored right half, placed one half-width to the right.
 */
using UnityEngine;

[ExecuteInEditMode]
public class InstanceBackgroundSizeCtr2 : MonoBehaviour {
	
	void Update()
	{
		Scheduler.Call (delegate(){
			
			//适配大小
			float width = Screen.width;
			float height = Screen.height;
			if (width / height <= 4f/3f) {
				
				//左右2块
				if( transform.localScale.x > 0 ){
					transform.localPosition = new Vector3 (0f, 0f, transform.localPosition.z);
					transform.localScale = new Vector3 (512, 768, transform.localScale.z);
					
					// With a width of 512 the parent moves to -256, so the two halves together are
					// centred.
					transform.parent.localPosition = new Vector3( 0 - transform.localScale.x / 2f, 0, 0 );
				}
				
				//左右2块
				else{
					transform.localPosition = new Vector3 (512f, 0f, transform.localPosition.z);
					transform.localScale = new Vector3 (-512, 768, transform.localScale.z);
				}
				
			} else {
				
				// On 16:9, scale2 ≈ 1.333: each half becomes about 683x1024, and the mirrored half
				// sits at x ≈ 683. The sign of x is kept, so each piece keeps its role.
				float scale2 = width * 768f / height / 1024f;
				
				//左右2块
				if( transform.localScale.x > 0 ){
					transform.localScale = new Vector3 (scale2 * 512, scale2 * 768, transform.localScale.z);
					transform.localPosition = new Vector3 (0f, 0f, transform.localPosition.z);
					transform.parent.localPosition = new Vector3( 0 - transform.localScale.x * transform.parent.localScale.x / 2f, 0, 0 );
				}
				
				//左右2块
				else{
					transform.localScale = new Vector3 (-scale2 * 512, scale2 * 768, transform.localScale.z);
					transform.localPosition = new Vector3 (scale2 * 512f, 0f, transform.localPosition.z);
				}
				
			}

		});
		
		enabled = false;
	}
}
