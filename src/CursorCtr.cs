/*
 * Hides the system mouse cursor when the object starts.
 */
using UnityEngine;

public class CursorCtr : MonoBehaviour {
	
	public Texture2D texture;
	
	void Start () {
		Screen.showCursor = false;
	}
}
