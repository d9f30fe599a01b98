/*
 * Fades a GameObject's NGUI widgets to the alpha field while this component is attached. Awake,
 * via Scheduler.Call, records the color of each child widget and of the object's own widget in
 * olds, then lowers their alpha. OnDestroy puts the recorded colors back. StartTransparent adds
 * the component only if absent, and StopTransparent destroys it.
 */
using UnityEngine;
using System.Collections.Generic;

public class TransparentCtr : MonoBehaviour {
    #region property
	public float alpha = 0.5f;
	private Dictionary<Object,Color> olds = new Dictionary<Object,Color>();
	
	#endregion
    #region func
	
	public static void StartTransparent(GameObject ob) {
		if(ob.GetComponent<TransparentCtr>() != null)
			return;
		
		ob.AddComponent<TransparentCtr>();
	}
	
	public static void StopTransparent(GameObject ob) {
		TransparentCtr tc = ob.GetComponent<TransparentCtr>();
		if(tc != null)
			Destroy(tc);
	}
	
	void Awake() {
		Scheduler.Call(delegate{
			foreach(UIWidget w in U3DUtil.GetComponentsInChildren<UIWidget>(gameObject)) {
				olds[w] = w.color;
				w.color = new Color(w.color.r,w.color.g,w.color.b,alpha);
			}
			
			UIWidget pp = GetComponent<UIWidget>();
			if(pp != null) {
				olds[pp] = pp.color;
				pp.color = new Color(pp.color.r,pp.color.g,pp.color.b,alpha);
			}
		});
	}
	
	void OnDestroy() {
		Scheduler.Call(delegate{
			// Widgets not recorded in olds, such as ones added after the Awake delegate ran, keep
			// their current color.
			foreach(UIWidget w in U3DUtil.GetComponentsInChildren<UIWidget>(gameObject)) {
				if(olds.ContainsKey(w)) {
					w.color = olds[w];
				}
			}
			
			UIWidget pp = GetComponent<UIWidget>();
			if(pp != null && olds.ContainsKey(pp))
				pp.color = olds[pp];
		});
	}
    #endregion
}
