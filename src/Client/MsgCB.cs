/*
 * Turns server messages and disconnects into scene changes for the client. Init registers the
 * handlers. A character-list message clears instance and message state, then either opens
 * character creation or logs in with the first character. A successful login picks a loading step
 * from the room number and starts the download. Enter-room messages go through DoEnterRoom, which
 * picks a scene from the current room number, status flags and current scene. While the Combat
 * scene is active, that call waits frame by frame until the scene changes.
 */
namespace Client
{
	using Logic;
	using System.Collections;
	using System.Collections.Generic;
	using UnityEngine;

	public class MsgCB
	{
		/// <summary>
		/// Must run before the messages it hooks arrive; calling it again subscribes OnDisconnect a
		/// second time, because += appends to the event.
		/// </summary>
		public static void Init()
		{
			Logic.MsgM.RegisterDoneHook("MSG_EXISTED_CHAR_LIST", "MsgCB", new Logic.MsgHook(OnMsgExistedCharList));
			Logic.MsgM.RegisterDoneHook("MSG_ENTER_ROOM", "MsgCB", new Logic.MsgHook(OnMsgEnterRoom));
			Logic.MsgM.RegisterDoneHook("MSG_MENU_OPENED", "MsgCB", new Logic.MsgHook(OnMsgMenuOpened));
			Logic.MsgM.RegisterDoneHook("MSG_CONTAINER_OPENED", "MsgCB", new Logic.MsgHook(OnMsgContainerOpened));
			Logic.MsgM.eventDisconnect += new Logic.MsgM.DisconnectHook(OnDisconnect);
		}

		public static void DoEnterRoom()
		{
			// Until the player is in game, enter-room messages load nothing.
			if (!Logic.ME.isInGame)
			{
				return;
			}
			int rno = Logic.AroundM.dbase.Query("current_room/rno").AsInt;
			if (RoomM.IsDemonMap(rno))
			{
				Logic.ME.user.Set("devil", Logic.LPC.LPCValueFactory.Create(1));
			}
			// Static and world maps take the first two branches; any other room that is neither an
			// instance nor a task instance gets its model position reset and a scene chosen below.
			if (RoomM.IsStaticMap(rno))
			{
				SceneM.Instance.Load("StaticMap", false, CommonLoading.New(), true);
			}
			else if (RoomM.IsWorldMap(rno))
			{
				SceneM.Instance.Load("WorldMap", false, CommonLoading.New(), true);
			}
			else if (!InstanceM.IsInstanceRoom(rno) && !TaskInstanceM.IsInTaskInstance())
			{
				Logic.ME.SetModelPos(-1, Vector3.zero, Vector3.zero);
				// Any one of these five statuses sends the player to Arena, whatever the current
				// scene.
				if (Logic.ME.user.status.CheckStatus("ARENA") || Logic.ME.user.status.CheckStatus("TOURNAMENT") || Logic.ME.user.status.CheckStatus("CROSS") || Logic.ME.user.status.CheckStatus("DUEL") || Logic.ME.user.status.CheckStatus("QUALIFY"))
				{
					SceneM.Instance.Load("Arena", false, CommonLoading.New(), true);
				}
				else if (SceneM.CurrScene == "Instance")
				{
					SceneM.Instance.Load("Pathing", false, CommonLoading.New(), true);
				}
				else if (SceneM.CurrScene == "Pathing")
				{
					// Already in Pathing, the scene is not reloaded; only x and y of the stored
					// position string become the target the player is shifted to.
					if (UserMoveController.instance != null)
					{
						int posX, posY, posZ;
						POS.Read(Logic.ME.user.dbase.Query("pos").AsString, out posX, out posY, out posZ);
						LogicPos bornPosition = new LogicPos(posX, posY);
						UserMoveController.instance.ShiftTo(bornPosition);
					}
				}
				else
				{
					SceneM.Instance.Load("Pathing", false, CommonLoading.New(), true);
				}
			}
			// This check runs after the chain above, so one call can request more than one scene
			// load.
			if (rno == 710000 || rno == 720000)
			{
				// Newbie is reloaded unless the player is both in combat and already in that
				// scene.
				if (!Logic.ME.user.status.CheckStatus("COMBAT") || SceneM.CurrScene != "Newbie")
				{
					SceneM.Instance.Load("Newbie", false, CommonLoading.New(), true);
				}
			}
			else
			{
				if (SceneM.CurrScene != "Instance" && InstanceM.IsInstanceRoom(rno))
				{
					WorldMapControl.myRoomName = InstanceM.GetNameEn(rno);
					string chapterByInstanceName = InstanceM.GetChapterByInstanceName(InstanceM.GetNameCN(WorldMapControl.myRoomName));
					if (!string.IsNullOrEmpty(chapterByInstanceName))
					{
						WorldMapControl.lastInstance = chapterByInstanceName;
					}
					SoundPlay.Stop();
					// ClearInstance clears instance data when the Instance scene later unloads,
					// then unsubscribes itself.
					SceneM.eventUnload += new SceneHook(ClearInstance);
					SceneM.Instance.Load("Instance", false, CommonLoading.New(), true);
				}
				if (SceneM.CurrScene != "TaskInstance" && TaskInstanceM.IsInTaskInstance())
				{
					SoundPlay.Stop();
					SceneM.Instance.Load("TaskInstance", false, CommonLoading.New(), true);
				}
			}
			// Runs last, so in the battlefield stage Combat is requested after any earlier load.
			if (Logic.ME.user.status.CheckStatus("COMBAT") && Logic.CombatM.Stage == "battlefield")
			{
				SceneM.Instance.Load("Combat", false, CommonLoading.New(), true);
			}
		}

		/// <summary>
		/// Unlike DoEnterRoom, this checks neither isInGame nor the map type and always loads
		/// WorldMap.
		/// </summary>
		public static void DoEnterWorldMap()
		{
			int rno = Logic.AroundM.dbase.Query("current_room/rno").AsInt;
			WorldMapControl.myRoomName = InstanceM.GetNameEn(rno);
			string chapterByInstanceName = InstanceM.GetChapterByInstanceName(InstanceM.GetNameCN(WorldMapControl.myRoomName));
			if (!string.IsNullOrEmpty(chapterByInstanceName))
			{
				WorldMapControl.lastInstance = chapterByInstanceName;
			}
			SoundPlay.Stop();
			SceneM.Instance.Load("WorldMap", false, CommonLoading.New(), true);
		}

		private static void ClearInstance(string sceneName)
		{
			// Unloads of other scenes leave the handler subscribed, so it keeps waiting for
			// Instance to unload.
			if (sceneName != "Instance")
			{
				return;
			}
			SceneM.eventUnload -= new SceneHook(ClearInstance);
			InstanceM.Clear();
		}

		private static void OnMsgExistedCharList(string cmd, Logic.LPC.LPCValue para)
		{
			InstanceM.Clear();
			MessageM.Clear();
			MessageM.Update();
			if (SceneM.Instance == null)
			{
				App.log.Error("MsgCB.cs", "场景管理器不存在，无法切换到角色列表页面。", new object[0]);
			}
			object obj = Logic.Communicate.CurrInfo["char_list"];
			// A null or empty list opens character creation; otherwise the first character (index
			// 0) logs in automatically.
			if ((obj == null) || (((List<string>)obj).Count == 0))
			{
				SceneM.Instance.Load("CharCreate", true, null, false);
			}
			else
			{
				DoLogin(0);
			}
		}

		private static void DoLogin(int iCharIndex)
		{
			List<string> list = (List<string>)Logic.Communicate.CurrInfo["char_list"];
			// An out-of-range index returns without sending any request.
			if ((iCharIndex < 0) || (iCharIndex >= list.Count))
			{
				return;
			}
			Logic.LPC.LPCValue loginArgs = Logic.LPC.LPCValueFactory.CreateMapping();
			loginArgs.AsMapping["client_os"] = Logic.LPC.LPCValueFactory.Create("mac");
			loginArgs.AsMapping["game_mode"] = Logic.LPC.LPCValueFactory.Create(1);
			Logic.Operation.CmdLoadExistedChar.Go(list[iCharIndex], loginArgs);
			// Waits up to 20 seconds scaled by timeScale (0.5 gives 10), then calls OnLoginOK or
			// OnLoginFail.
			Logic.Communicate.GSConnector.WaitMsgArrival("msg_login_notify_ok", 20f * Time.timeScale, new Task(new Task.taskFunc(OnLoginOK)), new Task(new Task.taskFunc(OnLoginFail)));
		}

		private static void OnLoginOK(object para, params object[] args)
		{
			// Rooms 710000 and 720000 get their own steps; otherwise NewBie.Step 1700 takes the
			// third branch and 1701 the last.
			int rno = Logic.AroundM.dbase.Query("current_room/rno").AsInt;
			if (rno == 710000)
			{
				FullLoadingUI.instance.step = FullLoadingUI.Step.新手开始;
			}
			else if (rno == 720000)
			{
				FullLoadingUI.instance.step = FullLoadingUI.Step.新手1结束;
			}
			else if (NewBie.Step <= 1700)
			{
				FullLoadingUI.instance.step = FullLoadingUI.Step.进入主城;
			}
			else
			{
				FullLoadingUI.instance.step = FullLoadingUI.Step.进入试炼塔;
			}
			FullLoadingUI.StartDownLoad();
		}

		private static void OnLoginFail(object para, params object[] args)
		{
			App.log.Print("登录失败。", new object[0]);
		}

		private static void OnMsgEnterRoom(string cmd, Logic.LPC.LPCValue para)
		{
			if (SceneM.CurrScene != "Combat")
			{
				// Room 31002 entered from outside the Instance scene uses the full loading UI
				// instead of DoEnterRoom.
				if (AroundM.dbase.Query("current_room/rno").AsInt == 31002 && SceneM.currScene != "Instance")
				{
					FullLoadingUI.instance.step = FullLoadingUI.Step.第一次进入副本;
					FullLoadingUI.StartDownLoad();
				}
				else
				{
					DoEnterRoom();
				}
			}
			else
			{
				// While Combat is the current scene, room entry is deferred to a coroutine.
				global::Coroutine.DispatchService(_DelayDoEnterRoom(), null, null, string.Empty);
			}
		}

		private static IEnumerator _DelayDoEnterRoom()
		{
			// Polls once per frame with no timeout until the scene is no longer Combat.
			while (SceneM.CurrScene == "Combat")
			{
				yield return null;
			}
			DoEnterRoom();
		}

		private static void OnMsgMenuOpened(string cmd, Logic.LPC.LPCValue para)
		{
			MenuFactory.ShowMenu();
		}

		private static void onMsgEnterRoomFail(string cmd, Logic.LPC.LPCValue para)
		{
		}

		private static void OnMsgContainerOpened(string cmd, Logic.LPC.LPCValue para)
		{
		}

		/// <summary>
		/// Every disconnect returns the client to the Login scene.
		/// </summary>
		private static void OnDisconnect()
		{
			SceneM.Instance.Load("Login", false, CommonLoading.New(), true);
		}
	}
}
