/*
 * Each frame while target is set, an Escape press either destroys target or deactivates it,
 * depending on type. type defaults to 隐藏.
 */
using UnityEngine;

public class EscHandle : MonoBehaviour {

    public GameObject target;
    public CloseType type = CloseType.隐藏;
    public enum CloseType
    {
        /// <summary>
        /// 析构 destroys the target; 隐藏 only calls SetActive(false).
        /// </summary>
        析构 = 0,
        隐藏
    }


	
	// Update is called once per frame
	void Update () {
	
        Scheduler.Call(
            delegate ()
            {
	            if (target == null)
	            {
	                return;
	            }
	            if (Input.GetKeyDown(KeyCode.Escape))
	            {
		             if(type == CloseType.析构)
	                 {
	                     Destroy(target);
	                 }
	                 else
		             {
		                 target.SetActive(false);
	                 }
	            }
            }
        );
	}
}
