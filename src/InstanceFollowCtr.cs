/*
 * Each frame, moves this object to the target's x/y at z 0, except while a shake is playing, then
 * copies its position to every listed camera. instance holds the most recently awakened copy.
 * InitPos snaps straight to the character's position.
 */
using UnityEngine;

[ExecuteInEditMode]
public class InstanceFollowCtr : MonoBehaviour {
	public static InstanceFollowCtr instance;

	public Transform target;

	public Camera[] cameras;

	void Awake () {
		Scheduler.Call (delegate() {
			
			//单例
			instance = this;
			
			//震动控件
			if( GetComponent<InstanceShakeCtr>() == null ){
				gameObject.AddComponent<InstanceShakeCtr>();
			}
		});
	}

	void Update () {
		Scheduler.Call (delegate() {

			//目标点
			//震动播放时不能修改摄像机
			if( target != null && !GetComponent<InstanceShakeCtr> ().IsPlaying ) {
				// z is forced to 0, so the cameras' depth comes from the position copied below
				// rather than from the target.
				transform.position = new Vector3 (target.position.x, target.position.y, 0);
			}

			//2个相机跟随
			foreach( Camera c in cameras ){
				c.transform.position = transform.position;
			}

		});
	}

	//初始化位置
	public void InitPos(){
		
		//用户位置
		Vector3 pos = CharModel.CalcInstancePosition(null);
		
		//挪地图
		transform.position = new Vector3 ( pos.x, pos.y);

		//2个相机跟随
		foreach( Camera c in cameras ){
			c.transform.position = transform.position;
		}
		
	}
}
