/*
 * A bridge between two rooms, with the room numbers parsed from the object name "from->to". Awake
 * gives every collider a CButton whose click walks the player toward fromRno at the clicked point,
 * then hides the bridge. Show reveals it, loads its textures, resets the animations, and plays the
 * build animation once when either end is open and next to the current room. LightOn and LightOff
 * switch greying, and GetWalkableBridge filters all the map's bridges by room state.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

[ExecuteInEditMode]
public class InstanceBridge : MonoBehaviour {
	/// <summary>
	/// Overwritten in Awake from the object name. For example, "12-&gt;13" gives 12 and 13.
	/// </summary>
	public int fromRno;							//源房号
	public int toRno;								//目标房号

	/// <summary>
	/// Makes the build animation play at most once per bridge.
	/// </summary>
	private bool bShown = false;					//已显示

	private InstanceTextureLoader[] textures = null;

	void Awake () {
		Scheduler.Call (delegate() {
			//名字格式
			if( !name.Contains( "->" ) ){
				Debug.LogError( "副本地图错误，编号：1" );
			}

			//获取桥的出发点和目的点
			string[] nos = Logic.GameUtil.Explode( name, "->" );
			fromRno = System.Convert.ToInt32( nos[0] );
			toRno = System.Convert.ToInt32( nos[1] );

			//补充碰撞控件
			foreach( Collider c in U3DUtil.GetComponentsInChildren<Collider>( gameObject ) ){

				//空值
				if( c != null && c.GetComponent<CButton>() == null ){
					c.gameObject.AddComponent<CButton>();
				}
			}

			//绑定按钮状态
			foreach( CButton b in U3DUtil.GetComponentsInChildren<CButton>( gameObject ) ){

				b.ClickHandler += new CButton.Click(delegate(GameObject sender) {

					//位置
					Vector3 pos = UICamera.lastHit.point;
					// z is zeroed to stay on the map plane. The move targets fromRno using the
					// clicked point.
					pos.z = 0;
					InstanceUserMoveController.MoveTo( fromRno, pos, false );

				});
			}

			//找到修饰贴图
			textures = U3DUtil.GetComponentsInChildren<InstanceTextureLoader>( gameObject );

			//隐藏
			Hide();

		});
	}

	/// <summary>
	/// In the editor, keeps adding a CButton to any collider added later.
	/// </summary>
	void Update(){

		//游戏模式不动
		if( Application.isPlaying ){
			return;
		}

		//子孙碰撞体自动加按钮
		foreach( Collider c in U3DUtil.GetComponentsInChildren<Collider>( gameObject ) ){

			//没有自动加
			if( c.GetComponent<CButton>() == null ){
				c.gameObject.AddComponent<CButton>();
			}
		}

	}

	public void Hide(){
		gameObject.SetActive ( false );
	}

	public void LightOn(){
		// Inactive bridges and the Newbie scene are left untouched.
		if( !gameObject.activeInHierarchy || SceneM.CurrScene == "Newbie" ){
			return ;
		}
		InstanceGrayCtr.StopGray (gameObject);
	}

	public void LightOff(){
		if( !gameObject.activeInHierarchy || SceneM.CurrScene == "Newbie" ){
			return ;
		}
		InstanceGrayCtr.StartGray (gameObject);
	}

	public void Show(){
		// An already visible bridge returns at once, so repeated Show calls do nothing.
		if ( gameObject.activeInHierarchy ) {
			return;
		}

		//显示自己
		gameObject.SetActive ( true );

		//显示贴图
		foreach (InstanceTextureLoader t in U3DUtil.GetComponentsInChildren<InstanceTextureLoader>( gameObject ) ) {
			t.Show();
		}

		//重置
		foreach (InstanceRoomAni a in U3DUtil.GetComponentsInChildren<InstanceRoomAni>( gameObject ) ) {
			a.ResetPos();
		}

		//两端有房间开启
		if (InstanceMap.FindRoom (fromRno).status == InstanceRoom.RoomStatus.OPEN || InstanceMap.FindRoom (toRno).status == InstanceRoom.RoomStatus.OPEN) {

			//没播放
			if( !bShown ){
				//出发点或者目的点是现在位置
				if (Logic.InstanceM.IsAdjacent (fromRno, Logic.AroundM.dbase.Query ("current_room/rno", 0))
				    || Logic.InstanceM.IsAdjacent (toRno, Logic.AroundM.dbase.Query ("current_room/rno", 0))) {
					//一次
					bShown = true;

					//地图刚加载时不播放
					if (Time.time - InstanceMap.time > 1){
						Coroutine.DispatchService (_Play (), gameObject);
					}
				}
			}
		}
	}
	
	IEnumerator _Play(){

		//动画初始化
		foreach( InstanceRoomAni a in U3DUtil.GetComponentsInChildren<InstanceRoomAni>(gameObject) ){
			a.Init();
		}

		//等待
		float time = Time.time;
		foreach (InstanceTextureLoader t in U3DUtil.GetComponentsInChildren<InstanceTextureLoader>( gameObject ) ) {

			//贴图等待
			if( t.GetComponent<UITexture>().mainTexture == null && Time.time - time < 30 ){
				yield return null;
			}
		}

		//播放动画
		foreach (InstanceRoomAni a in U3DUtil.GetComponentsInChildren<InstanceRoomAni>( gameObject ) ) {
			a.Play();
		}

		//播放震动声音
		if (U3DUtil.GetComponentsInChildren<InstanceRoomAni> (gameObject).Length > 0) {
			// Only the first animation plays the sound, so it is heard once.
			U3DUtil.GetComponentsInChildren<InstanceRoomAni> (gameObject) [0].PlaySound ();
		}
	}

	/**
	 * 寻找可达路径
	 */
	public static List<InstanceBridge> GetWalkableBridge( int dstRno ){
		
		//tmp
		List<InstanceBridge> result = new List<InstanceBridge>();
		
		//所有桥
		foreach (InstanceBridge b in InstanceMap.GetBridges()) {

			//目标房间未开启
			var step = InstanceMap.FindRoom( b.toRno ).status;
			if( step == InstanceRoom.RoomStatus.CLOSE ){
				continue;
			}

			//只要通往目标房间的桥
			if (b.toRno != dstRno) {
				continue;
			}
			
			//起点房间
			step = InstanceMap.FindRoom( b.fromRno ).status;
			if( step != InstanceRoom.RoomStatus.ARRIVE ){
				continue;
			}
			
			//起点已到达
			result.Add( b );
		}

		return result;
	}

	public void PreDownload(){
		App.log.Trace( "InstanceRoom.cs", "预加载副本桥{0}->{1}资源", fromRno, toRno );
		// Uses the loaders found in Awake, at the lowest quality.
		foreach( InstanceTextureLoader l in textures ) {

			//使用最低画质
			l.ShowLow ();
		}
	}
}
