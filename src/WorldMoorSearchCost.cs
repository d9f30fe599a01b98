/*
 * Shows the cost of the next moor exploration as a gem or money icon with a number, and recomputes
 * it whenever the user's moor_times field changes. Awake registers a trigger under a key unique to
 * this object and draws the cost once; OnDestroy removes that key while the player is still in
 * game. CheckCost repeats the calculation before an exploration and opens a recharge or
 * money-exchange dialog when the balance falls short within the counted number of explorations.
 */
using UnityEngine;
using Logic;

public class WorldMoorSearchCost : MonoBehaviour {
	public Texture money;
	public Texture gem;
	public UITexture icon;
	public UILabel num;
	
	void Awake()
	{
		Scheduler.Call(delegate{
			ME.user.dbase.RegisterTriggerField(gameObject.GetInstanceID().ToString()+"moor_times",new string[]{"moor_times"},new Task(UpdateCost));
			UpdateCost(null,null);
		});
	}
	
	void OnDestroy()
	{
		Scheduler.Call(delegate{
			if(ME.isInGame)
			{
				ME.user.dbase.RemoveTriggerField(gameObject.GetInstanceID().ToString()+"moor_times");
			}
		});
	}
	
	public void UpdateCost(object para,object[] list)
	{
		if(num == null
		|| icon == null)
		{
			return;
		}
		
		// The formula receives the next attempt number, so after 3 explorations it prices the 4th.
		// A null result hides both the icon and the number.
		LPC.LPCValue cost = ScriptM.Formula<LPC.LPCValue>("CALC_MOOR_EXPLORE_COST",new object[]{ME.user.dbase.Query("moor_times",0) + 1});
		
		if(cost == null)
		{
			num.gameObject.SetActive(false);
			icon.gameObject.SetActive(false);
			return;
		}
		else
		{
			num.gameObject.SetActive(true);
			icon.gameObject.SetActive(true);
		}
		
		// This tag string selects the gem texture; any other tag shows money.
		if(cost.AsMapping["tag"].AsString == L.WorldMoorSearchCost_1)
		{
			icon.mainTexture = gem;
		}
		else
		{
			icon.mainTexture = money;
		}
		
		num.text = "[ffc75a]" + cost.AsMapping["cost"].AsInt.ToString();
	}
	
	public bool CheckCost(object para,object[] list)
	{
		bool ret = true;
		
		LPC.LPCValue cost = ScriptM.Formula<LPC.LPCValue>("CALC_MOOR_EXPLORE_COST",new object[]{ME.user.dbase.Query("moor_times",0) + 1});
		
		if(cost == null)
		{
			num.gameObject.SetActive(false);
			icon.gameObject.SetActive(false);
		}
		else
		{
			num.gameObject.SetActive(true);
			icon.gameObject.SetActive(true);
			
			if(cost.AsMapping["tag"].AsString == L.WorldMoorSearchCost_2)
			{
				icon.mainTexture = gem;
				// Returns false only when the balance is short and moor_times is below 5 plus the
				// improvement count. For example, with 2 improvements the check applies while
				// moor_times is 0 to 6, and from 7 on it passes regardless.
				if(ME.user.QueryGem() < cost.AsMapping["cost"].AsInt
				&& ME.user.dbase.Query("moor_times",0) < 5 + ME.user.dbase.Query("improvement/wilderness_exploration_times",0))
				{
					MenuFactory.ShowRechargeDialog();
					ret = false;
				}
			}
			else
			{
				icon.mainTexture = money;
				if(ME.user.QueryAttrib("money") < cost.AsMapping["cost"].AsInt
				&& ME.user.dbase.Query("moor_times",0) < 5 + ME.user.dbase.Query("improvement/wilderness_exploration_times",0))
				{
					MenuFactory.ShowMoneyExcDialog(L.WorldMoorSearchCost_4, null, null);
					ret = false;
				}
			}
			
			num.text = "[ffc75a]" + cost.AsMapping["cost"].AsInt.ToString();
		}

		return ret;
	}
	
	
	/// <summary>
	/// Darkens every widget in the subtree to 60% of its RGB, keeping alpha. MakeItNormal
	/// multiplies by 1.67 and forces alpha to 1, so a channel of 1.0 becomes 0.6 and then about
	/// 1.0.
	/// </summary>
	private void MakeItGray(Transform target){
		if(target == null){return;}
		
		UIWidget widget = target.GetComponent<UIWidget>();
		if(widget != null){
			widget.color = new Color(widget.color.r * 0.6f,widget.color.g * 0.6f,widget.color.b * 0.6f,widget.color.a);
		}
		
		int count = target.transform.childCount;
		for(int i=0;i<count;i++){
			Transform child = target.transform.GetChild(i);
			MakeItGray(child);
		}
	}
	
	private void MakeItNormal(Transform target){
        if (target == null) { return; } 
		
		UIWidget widget = target.GetComponent<UIWidget>();
		if(widget != null){
			widget.color = new Color(widget.color.r * 1.67f,widget.color.g * 1.67f,widget.color.b * 1.67f,1f);
		}
		
		int count = target.transform.childCount;
		for(int i=0;i<count;i++){
			Transform child = target.transform.GetChild(i);
			MakeItNormal(child);
		}
	}
}
