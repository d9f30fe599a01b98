/**
 * 数据追踪
 * 
 * */
using UnityEngine;

using static Logic.Communicate;

public class ADSupport : MonoBehaviour
{
	static Task.taskFunc trackTask;
	static Scheduler.SafeCallFunc trackCallback;
	
	
	void Awake()
	{
		Scheduler.Call(() =>
		{
			Logic.ME.eventLoginOK += this.OnLoginOK;
		});
	}
	
	void OnDestroy()
	{
		Logic.ME.eventLoginOK -= this.OnLoginOK;
	}
	
	void OnLoginOK()
	{
		ActivateAD("LoginSuccess", Logic.ME.serverID.ToString(),
			AccountInfo.Query("account", string.Empty),
			Logic.ME.user.GetRid());
		TrackEvent("login", string.Empty, string.Empty);
		// Removing the old timer first keeps a repeated login from starting a second
		// "onlineTimeCheck" timer.
		Logic.Timer.Delete("onlineTimeCheck");
		// 3 * 60 = 180, the number the "Online180" step is named after.
		new Logic.Timer("onlineTimeCheck", 3 * 60, new Task((para,list)=>
		{
			Scheduler.Call(()=>
			{
				// Checked again when the timer fires, so a player who left in the meantime is not
				// reported.
				if (Logic.ME.isInGame)
				{
					ActivateAD("Online180", Logic.ME.serverID.ToString(),
			AccountInfo.Query("account", string.Empty),
			Logic.ME.user.GetRid());
				}
			});
		}));
	}
	
	public static void ActivateAD(string step, string serverID, string account, string rid)
	{
	}
	
	public static void ActivateCPS(string serverID, string account, string rid, string price)
	{
	}
	
	public static void TrackEvent(string trackEvent, string withValue, string desc)
	{
		Appsflyer.SendTrackingWithEvent(trackEvent, withValue);
	}
}
