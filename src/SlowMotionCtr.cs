/*
 * Switches combat slow motion on and off, using a GameObject named "SlowMotion" whose presence
 * records that it is on. PlayAndDelayDestruct turns it on and starts a coroutine on that object,
 * which turns it off after the given time.
 */
using UnityEngine;
using System.Collections;

public class SlowMotionCtr:MonoBehaviour {
	#region property
	#endregion
	#region func
	/// <summary>
	/// Returns false, changing nothing, when asked to enable twice or to disable while off. Speed
	/// is multiplied by CombatSpeedup.curr: 0.2 with curr 2 gives timeScale 0.4, and disabling then
	/// sets it to 2.
	/// </summary>
	public static bool SetEnable(bool enable /* 是否开启 */, float speed /* 速度控制 */) {
		GameObject go = GameObject.Find("SlowMotion");
		
		if(enable) {
			if(go != null) {
				App.log.Trace("SlowMotionCtr", "已经处于慢镜头了，不能重复设置");
				return false;
			}
			
			go = new GameObject("SlowMotion");
			go.AddComponent<SlowMotionCtr>();
			Time.timeScale = speed * CombatSpeedup.curr;
			return true;
		} else {
			if(go == null) {
				return false;
			}
			
			DestroyImmediate(go);
			Time.timeScale = 1 * CombatSpeedup.curr;
			return true;
		}
	}
	
	
	/// <summary>
	/// 外部调用入口，立刻开启慢动作，在一段时间之后结束
	/// </summary>
	public static void PlayAndDelayDestruct(float speed, float time) {
		if(SetEnable(true, speed) == false) {
			return;
		}
		GameObject go = GameObject.Find("SlowMotion");
		go.GetComponent<SlowMotionCtr>().DelayDestruct(time);
	}
	
	void DelayDestruct(float time) {
		Coroutine.DispatchService(_Destruct(time), gameObject, null, string.Empty);
	}
	
	IEnumerator _Destruct(float time) {
		yield return new WaitForMSeconds(time * 1000);
		SetEnable(false, 0);
	}
	#endregion
}
