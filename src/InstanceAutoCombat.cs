/*
 * Drives an auto-explore toggle inside an instance. The static flag auto is kept per role id under
 * the PlayerPrefs key "auto_search_" plus the rid. Awake defers its setup, destroys the object
 * outside an instance, starts the Auto coroutine and wires the button. Once a second, Auto picks
 * the nearest open unvisited non-boss room by path length. If none is found it falls back to a
 * boss room, where it stops one room short, or else to a reachable arrived room of type 3. It then
 * preloads the rooms on the path and walks to the target's first arrest point. Redraw runs every
 * frame to keep the sprite and effects in step with auto.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using Logic;

public class InstanceAutoCombat : MonoBehaviour {
	public UISprite clue;

	public GameObject effectCircle;

	public GameObject effectHover;

	/// <summary>
	/// Static, so every copy and the Auto loop read the same flag.
	/// </summary>
	public static bool auto = false;

	/// <summary>
	/// Newbie guide arrow. Redraw destroys it as soon as auto is turned on.
	/// </summary>
	private GameObject guide = null;

	void Awake()
	{
		Scheduler.Call( delegate(){
			if (!InstanceM.IsInInstance () ) {
				Destroy (gameObject);
				return;
			}

			//屏蔽一切光晕
			if( !PhoneTool.showUIEffect ){
				Destroy( effectCircle );
				Destroy( effectHover );
			}

			//读取自动状态
			CheckAutoCombat ();

			//设置自动探索
			Coroutine.DispatchService(Auto (), gameObject);

			//状态处理
			GetComponentInChildren<CButton> ().ClickHandler += new CButton.Click (delegate(UnityEngine.GameObject sender) {

				// Each toggle is saved straight away, and turning auto off also cancels any walk
				// in progress.
				auto = !auto;
				Redraw ();

				PlayerPrefs.SetInt( "auto_search_" + Logic.ME.GetRid() , auto ? 1 : 0);

				//停止移动
				if (!auto) {
					if(InstanceUserMoveController.instance != null){
							InstanceUserMoveController.instance.CancelWalk ();
					}
				}
			});	

			Redraw ();

			//引导
			if (gameObject.activeInHierarchy && NewBie.Step == 400 ) {
				// The guide is only created for rooms 31002 to 31013, and only once while guide is
				// null.
				int rno1 = Logic.AroundM.dbase.Query ("current_room/rno").AsInt;

				//城堡
				if (rno1 >= 31002 && rno1 <= 31013 && guide == null ) {
					ResourceCtr.DownLoad("prefabs/MainMenu/ui_Guide",  new ResourceCtr.DownLoadHook( delegate( UnityEngine.Object prefab ){
						
							guide = GameObjectLoader.Instantiate( prefab as GameObject, gameObject.transform.FindChild("Panel"));
							if( guide != null && guide.GetComponent<GuideUI>() != null ){
								guide.GetComponent<GuideUI>().Dir = GuideUI.DIRS.LeftDown;
							}
							guide.transform.localPosition = new Vector3( 473, 14, -10 );	
						
					}), ResourceCtr.PRIORITY.HIGHT , 300);
				}
			}

			//注册开启事件
			Logic.ME.user.dbase.RegisterTriggerField("InstanceAutoCombat", new string[]{ "charge_vip" } , new Logic.Task( delegate(object para, object[] list) {

				//vip足够开启
				if( VipM.GetUserVipRankLevel() >= 1 )
					gameObject.SetActive(true);

			}));
			});
	}
	
	public static void CheckAutoCombat()
	{
		//自动状态
		if (PlayerPrefs.GetInt ("auto_search_" + Logic.ME.GetRid (), 0) == 1) {
			auto = true;
		} else {
			auto = false;
		}
	}
	
	void OnDestroy(){
		
		//移除开启事件
		Logic.ME.user.dbase.RemoveTriggerField ("InstanceAutoCombat");
	}

	void Update(){
		Redraw ();
	}

	void Redraw(){

		//开始
		if (!auto) {
			clue.spriteName = "自动探索";

			if(effectCircle != null)
				effectCircle.SetActive(false);

			if(effectHover != null)
				effectHover.SetActive(true);
		} 

		//取消
		else{
			clue.spriteName = "取消自动";
			
			if(effectCircle != null)
				effectCircle.SetActive(true);

			if(effectHover != null)

				effectHover.SetActive(false);
			
			if( guide != null  ){
				DestroyImmediate( guide );
			}
			
			// Because Redraw runs every frame, having auto on during newbie step 400 advances the
			// step to 405.
			if( NewBie.Step == 400 ){
				Operation.CmdNewbieChangeState.Go(405);
			}
		}
	}

	IEnumerator Auto()
	{
		//等待地图创建好
		while( !InstanceMap.bInit ) {
			yield return null;
		}

		//等待人物创建好
		while( InstanceUserMoveController.instance == null )   {
			yield return null;
		}

		// After one second, polls every 500 ms until the character's parent carries a
		// ModelMoveCtr, which is used to watch movement.
		yield return new WaitForMSeconds( 1000 );
		while (InstanceUserMoveController.instance == null || InstanceUserMoveController.instance.transform.parent == null || InstanceUserMoveController.instance.transform.parent.GetComponent<ModelMoveCtr>() == null ) {
			yield return new WaitForMSeconds( 500 );
		}

		ModelMoveCtr m = InstanceUserMoveController.instance.transform.parent.GetComponent<ModelMoveCtr> ();

		//设置随机探索
		while (true) {			
			// Each tick waits one second, then skips if auto is off, moving is not allowed, the
			// character is already moving, or a dialog is open.
			yield return new WaitForMSeconds( 1000 );
			if (!auto){
				continue;
			}

			if (!InstanceUserMoveController.CheckMove (false)) {
				continue;
			}

			if( m == null || m.isMoving ){
				continue;
			}

			if( MenuFactory.dialog != null ){
				continue;
			}

			//选择房间
			var rooms = InstanceMap.FindRoom();
			int bossRno = 0;
			int currRno = AroundM.dbase.Query ("current_room/rno", 0);
			int targetRno = 0;
			// 9999 acts as the starting bound. The room with the shortest path wins, and on a tie
			// the first one found is kept. For example, paths of 3 and 2 rooms pick the 2-room
			// one.
			int step = 9999;
			foreach( InstanceRoom r in rooms.Values )
			{
				//当前房间
				if( r.rno == currRno ){
					continue;
				}

				//开启状态
				if( r.status != InstanceRoom.RoomStatus.OPEN || r.isExist ){
					continue;
				}
				
				//房间信息
				Logic.Dbase d = InstanceM.GetVisibleData( r.rno );
				// Boss rooms are only noted, and the last one seen is kept. They are used only
				// when no other candidate room has a path.
				if( d != null && d.Query("is_boss", 0) == 1 ){
					bossRno = r.rno;

				}else{
					List<int> rs = InstancePathing.FindPath( currRno, r.rno );
					if( rs == null )
						continue;
					if( rs.Count < step ){
						targetRno = r.rno;
						step = rs.Count;
					}
				}

			}

			//boss房间可去
			if( targetRno == 0 ){
				targetRno = bossRno;
			}

			//不可达
			if (targetRno == 0 || InstancePathing.FindPath(currRno, targetRno) == null) {

				//遍历房间
				foreach( InstanceRoom r in rooms.Values )
				{
					//跳过
					if( r.rno == currRno || r.isExist || r.status != InstanceRoom.RoomStatus.ARRIVE || InstanceM.GetRoomType( r.rno ) != 3 ){
						continue;
					}

					//可达
					if( InstancePathing.FindPath( currRno, r.rno ) == null )
						continue;

					targetRno = r.rno;
					break;
				}

			}

			List<int> path = InstancePathing.FindPath( currRno, targetRno );
			if( path == null ){
				continue;
			}

			//预加载房间资源
			foreach( int rno in path ){
				InstanceRoom room = InstanceMap.FindRoom ( rno );
				room.PreDownload ();

				while( !room.HadDownload() ){
					yield return null;
				}
			}
			
			//等待房间播放完毕
			foreach( int rno in path ){
				InstanceRoom room = InstanceMap.FindRoom ( rno );
				while( room.bPlaying ){
					yield return null;
				}
			}

			//boss房间来到最后第二个房间
			if( targetRno == bossRno ){
				if( path.Count > 1 ){
					targetRno = path[path.Count - 2];
				}else{
					continue;
				}
			}
			
			//去这个房间
			var points = InstanceArrestPoint.GetPoints( targetRno );
			if( points == null ){
				continue;
			}
			InstanceUserMoveController.MoveTo( targetRno, points[0], false );

			// The 500 ms pause lets movement start before isMoving is polled every 300 ms.
			yield return new WaitForMSeconds( 500 );

			//等待移动走完
			while ( m != null && m.isMoving) {
				yield return new WaitForMSeconds( 300 );
			}

			yield return new WaitForMSeconds( 200 );

		}
	}

}
