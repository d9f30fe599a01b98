/*
 * Receives string callbacks by method name and stores the latest one in the shared static
 * mCallbackMsg, so each message overwrites the previous one. onSwitchAccount also logs the player
 * out of the game when the message begins with Logout.
 */
using UnityEngine;
using System;

public class DJGameListener : MonoBehaviour {

	/// <summary>
	/// Read by other code as the most recent callback payload; the last handler to run wins.
	/// </summary>
	public static string mCallbackMsg = string.Empty;

	public void onLogin(String msg){
		mCallbackMsg = msg;
		
		UnityEngine.Debug.LogWarning("onLogin Success：" + msg);
		
	}
	
	public  void onSwitchAccount(String msg){
		
		mCallbackMsg = msg;
		// Only messages prefixed with Logout take the logout path; other account-switch messages
		// are stored and nothing more.
		if (msg.StartsWith("Logout")) {
			UnityEngine.Debug.LogWarning("退回到登录界面" );
			// The logout command is issued only while in game; outside the game, the message is
			// just recorded.
			if(Logic.ME.isInGame){
                // The flag is raised before CmdLogout.Go runs, so it is already set when the
                // logout proceeds.
                ReconnectCtr.normalDisconnect = true;
				Logic.Operation.CmdLogout.Go();
			}
		}
	}
	
	/// <summary>
	/// Unlike the other handlers, this one does not store its message in mCallbackMsg.
	/// </summary>
	public void onExitPlatform(String msg) {
	}
	
	public void onRechargeSubmitted(String msg) {
		mCallbackMsg = msg;
	}
	
	public void onRechargeFinished(String msg) {
		mCallbackMsg = msg;
	}

	public void onGetAccountDetail(String msg){
		mCallbackMsg = msg;
	}

	public void onGetMessage(String msg){
		mCallbackMsg = msg;
	}

	public void onGetRechargeStatus(String msg){
		mCallbackMsg = msg;
	}

	public void onConsumeGoods(String msg){
		mCallbackMsg = msg;
	}

	public void onPurchaseGoods(String msg){
		mCallbackMsg = msg;
	}

	public void onPurchaseCustomGoods(String msg){
		mCallbackMsg = msg;
	}

	public void onGetPurchasedGoods(String msg){
		mCallbackMsg = msg;
	}

	public void onGetGoodsOrderStatus(String msg){
		mCallbackMsg = msg;
	}

}
