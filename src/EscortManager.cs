/*
 * Static state and helpers for the escort event. startTime and endTime are compared with server
 * time to decide whether the event is shown and whether it is running. Reward checks and claims
 * read the user's escort_bonus mapping, and only do so outside that running window.
 */
using UnityEngine;
using Logic.LPC;

public class EscortManager{
	public static int startTime = 0 ;
	public static int endTime = 0 ;
	public static int userRank = 0 ;
	public static string name1 = string.Empty ;
	public static string name2 = string.Empty ;
	public static string name3 = string.Empty ;
	public static int time1 = 0 ;
	public static int time2 = 0 ;
	public static int time3 = 0 ;

	public static bool IsShow(){
		// Any nonzero startTime counts as shown, even after the window has passed.
		return !(startTime == 0) ;
	}

	public static bool IsOpen()
	{
		// Both bounds are exclusive, so at exactly startTime or endTime the event counts as not
		// open.
		return startTime < Logic.Communicate.ServerTime && Logic.Communicate.ServerTime < endTime ;
	}

	/// <summary>
	/// 判断是否有护送奖励可以领取
	/// </summary>
	/// <returns>
	/// 0 -> 无可领取奖励
	/// n -> 按位标记的可领取奖励
	/// </returns>
	public static int HasReward(){
		// Rewards are reported only while the event is not running.
		if (IsOpen ())
			return 0 ;
		LPCValue times = Logic.ME.user.Query ("escort_bonus") ;
		int flags = 0 ;
		// Keys 1 to 3 map to bits 0 to 2; e.g. positive values under keys 1 and 3 give 1 + 4 = 5.
		for (int i = 0; i < 3; i++) {
			if (!times.IsUndefined && times.AsMapping[i+1] != null) 
			{
				int len = times.AsMapping [i + 1].AsInt;
				if (len > 0){
					flags += 1 << (i);
				}
			}
		}
		return flags ;
	}

	public static void GetReward(){
		if (IsOpen ())
			return ;
		
		LPCValue times = Logic.ME.user.Query ("escort_bonus") ;
		// Only the first key with a positive value is claimed per call; a full baggage shows a
		// message and sends no command.
		for (int i = 0; i < 3; i++) {
			if(times.AsMapping[i+1] != null)
			{
				int len = times.AsMapping [i + 1].AsInt;
				if (len > 0)
				{
					if (Logic.ME.IsBaggageFull) {
						MessageM.ShowMessage (L.Escort_9);
						return ;
					}
					Logic.Operation.CmdGetEscortBonus.Go (i+1) ;
					return ;
				}
			}
		}
	}
	
	public static bool isEscortInstance(string name){
		IRow row = GameConfig_instance.instance.FindByKey ("name", name);
		if(row.Query<string>("category") == "escort")
		{
			return true ;
		}
		
		return false ;
	}
	
	public static int GetUserTime(){
	
		LPCValue escortInfo = Logic.ME.user.Query<LPCValue>("escort_info") ;
		// An undefined escort_info yields 0 instead of reading score.
		return !escortInfo.IsUndefined?escortInfo.AsMapping["score"].AsInt :0;
	}

	public static string GetUserVision(){
		LPCValue escortInfo = Logic.ME.user.Query<LPCValue>("escort_info") ;
		return escortInfo.AsMapping["version"].AsString ;
	}
}
