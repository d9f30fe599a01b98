/*
 * Drives the VIP screen. Awake builds an info panel with money and gem counters and a row of
 * action buttons, then registers a trigger on the user's "charge_vip" field so that changes
 * rebuild the screen through UpdateVip. Start fills the grid with one item per VIP level row from
 * VipM and shows privilege text. Update scrolls once toward a level. Reward and tunnel requests
 * share one tick-based throttle field, ti. Awake, OnDestroy, Start and Update each run their
 * bodies through Scheduler.Call.
 */
using UnityEngine;
using System.Collections.Generic;
using Logic;
using Logic.LPC;

public class VipUI : MonoBehaviour
{	
    private ScrollInfoPanel infoPanel;
	private bool setScroll = true;
	public UIGrid grid;
	public UIScrollBar scrollBar;
	public GameObject vipItem;
	public CButton privateBtn;

    public static void Charge()
    {
		AppstoreUI.Open();
    }

    private static void  cancle()
    {
		AppstoreUI.Open();
    }

    /// <summary>
    /// Looks up the "Model" object before the load starts, then parents the bind-account prefab
    /// under it once the high-priority download calls back.
    /// </summary>
    private static void Confirm()
    {
        GameObject go = GameObject.Find("Model");
        ResourceCtr.DownLoad("prefabs/SystemMenu/ui_bindAccount", delegate(Object prefab)
        {
            GameObjectLoader.Instantiate(prefab as GameObject, go.transform);
        }, ResourceCtr.PRIORITY.HIGHT);
    }


	
	public List<VipGiftItem> giftItems;
	public int selectedLevel;
	public int level;
	public static VipUI singleton;
	public Texture moneyIcon;
	public Texture gemIcon;
	public Texture returnIcon;
	public Texture chargeIcon;
	public Texture rewardIcon;
	public Texture chargeProfigIcon;
	/// <summary>
	/// Index of the charge-profit button in infoPanel. Buttons appear to be indexed in the order
	/// they are added: return, charge, reward, then an optional vvip button. So this is 4 when the
	/// vvip button was added and 3 otherwise.
	/// </summary>
	private int chargeProfigeIconIndex;
	public Texture vvipIcon;
	/// <summary>
	/// Row objects created by InitVip, destroyed by ClearItems on each rebuild. Its Count feeds the
	/// scroll-position formula.
	/// </summary>
	List<GameObject> items = new List<GameObject>();
	public string url = "";
	void Awake() 
    {

        Scheduler.Call(delegate
        {
		
		singleton = this;

        GameObject infoPanelObj = ResourceLoader<GameObject, DefaultParser>.RawObject("prefabs/InfoPanel");
        GameObject panel_instance = GameObjectLoader.InstantiateLayer(infoPanelObj, transform);
        this.infoPanel = panel_instance.GetComponent<ScrollInfoPanel>();

        GameObject backgroundScrollObj = ResourceLoader<GameObject, DefaultParser>.RawObject("prefabs/Background");

        GameObject backGround = GameObjectLoader.InstantiateLayer(backgroundScrollObj, transform.FindChild("VipPanel"));
        infoPanel.AddAttribInfo("money", moneyIcon);
        infoPanel.AddAttribInfo("gem", gemIcon);
        infoPanel.AddButton(returnIcon, delegate(int index)
        {
			FullScreenUICtr.Close();
        });
        infoPanel.AddButton(chargeIcon, delegate(int index)
        {
            Charge();
        });
			
		infoPanel.AddButton(rewardIcon, delegate(int index)
        {
            GetReward();
        });
		// The vvip tunnel button is added only when the rank level is above 8 and VipM.EnableVvip
		// is set, which shifts the charge-profit button's index.
		if (VipM.GetUserVipRankLevel() > 8 && VipM.EnableVvip) 		
		{
			infoPanel.AddButton(vvipIcon, delegate(int index)
			{
				Tunnel();
			});
			chargeProfigeIconIndex = 4;
		}			
		else
		{
			chargeProfigeIconIndex = 3;			
		}
			
		// The click builds a two-entry reward list: a gem bonus whose amount is computed by
		// CanReturnBonus at click time, and a title entry with text. It shows that list locally
		// and then sends CmdReturnChargeProfit.
		infoPanel.AddButton(chargeProfigIcon, delegate(int index)
        {
			LPCValue cmd = LPCValueFactory.CreateArray();
            LPCValue c1 = LPCValueFactory.CreateMapping();

            LPCValue c2 = LPCValueFactory.CreateMapping();
            
            LPCValue content = LPCValueFactory.Create(L.VipUI_1);
            LPCValue amount = LPCValueFactory.Create(this.CanReturnBonus());
            LPCValue keyStr0 = LPCValueFactory.Create("gem");
            LPCValue keyStr2 = LPCValueFactory.Create("title");
            c1.AsMapping.Add("bonus_type", keyStr0);
            c1.AsMapping.Add("amount", amount);
            c2.AsMapping.Add("bonus_type", keyStr2);
            c2.AsMapping.Add("content", content);

            cmd.AsArray.Add(c1);
            cmd.AsArray.Add(c2);
            RewardDialog.ShowReward(cmd);
            Logic.Operation.CmdReturnChargeProfit.Go();
        });

		infoPanel.EnableButton(chargeProfigeIconIndex, true, true);
        
        // Clamped to at least 1, so a user with VIP level 0 still sees level 1 privileges.
        selectedLevel = Mathf.Max(1, VipM.GetUserVipLevel());
		privateBtn.ClickHandler += delegate(GameObject sender) 
		{
			ShowPritageDesc();
		};

			
		// The key prefixes the instance id, so each screen instance registers its own trigger.
		// OnDestroy removes it with the same key.
		ME.user.dbase.RegisterTriggerField(this.gameObject.GetInstanceID().ToString() + "charge_vip", 
		new string[]{"charge_vip"}, new Task(UpdateVip));
            
        });
	}



	private void OnDestroy()
	{
		Scheduler.Call(delegate
        {
		// The trigger is removed only while ME.isInGame is true.
		if (ME.isInGame)
		{
			ME.user.dbase.RemoveTriggerField(this.gameObject.GetInstanceID().ToString() + "charge_vip");
		}
		});
	}

	void Start()
	{
        Scheduler.Call(delegate
        {
           
		InitVip();
		
		ShowPritageDesc();
		
		// 帮助信息显示
		Coroutine.DispatchService(HelpDialogUI._Show(this.GetType().ToString(), this.gameObject), null, null, string.Empty);
          
        });
	}
	
	void UpdateVip(object para, object[] list)
	{
		// Resetting the throttle lets reward or tunnel be pressed again right after VIP data
		// changes.
		ti = 0;
		InitVip();
	}
	
	void Update()
	{
        Scheduler.Call(delegate
        {

		// Runs once on the first Update. When the level field is still 0, UpdateScrollBar falls
		// back to the user's VIP level.
		if (setScroll)
		{
			setScroll = false;
			UpdateScrollBar(level);
		}        
        });
	}	
	/// <summary>
	/// Maps a level to (level - 1) / (items.Count - 4). For example, 14 items and level 6 give 5 /
	/// 10 = 0.5.
	/// </summary>
	public void UpdateScrollBar(int level = 0)
	{
		if (level == 0)
		{
			level = Mathf.Max(1, VipM.GetUserVipLevel());
			float num = 1f * (level - 1) / (items.Count - 4);
			scrollBar.scrollValue = num;
		}
		else
		{
			float num = 1f * (level - 1) / (items.Count - 4);
			scrollBar.scrollValue = num;
		}
	}

	void InitVip()
	{
		ClearItems();
        List<IRow> result = VipM.GetVipData();
		List<IRow> vipData = null;
        int rank = VipM.GetUserVipRankLevel();
        // At rank 10 or higher, or on the kongregate platform, rows up to one rank above the user
        // are shown; rank 11 shows ranks up to 12. Otherwise rows are capped at rank 10.
        if (rank >= 10 || WebUrlM.platform2 == "kongregate")
		{
			vipData = result.FindAll(r => r.Query<int>("rank") <= rank + 1);
		} 
		else 
		{
			vipData = result.FindAll(r => r.Query<int>("rank") <= 10);
		}
        GameObject vvipItemObj = null;
        foreach (IRow row in vipData)
		{

			// All rows above rank 10 share one extra item, created on first use and appended after
			// the regular rows. Its platinum state is false when VIP cost exceeds the level-15 sum
			// and cost minus the platinum bonus is at least 10000, and true otherwise.
			if (row.Query<int>("rank") > 10) 
			{
                if (vvipItemObj == null)
                {
                    vvipItemObj = GameObjectLoader.InstantiateLayer(vipItem, grid.transform);
                }
                vvipItemObj.SetActive(true);

                int userplatinum = VipM.GetUserPlatinumBonus();
                int userVipcoast = VipM.GetUserVipCost();
                if ((userVipcoast > VipM.GetSumScoreByLevel(15)) && (userVipcoast - userplatinum >= 10000))
                {           
                    vvipItemObj.GetComponent<VipItem>().SetplatinumData(false, false);
                }
                else
                {
                    vvipItemObj.GetComponent<VipItem>().SetplatinumData(true, false);
                }

                
			}
            GameObject o = GameObjectLoader.InstantiateLayer(vipItem, grid.transform);
            o.SetActive(true);

			o.GetComponent<VipItem>().SetData(row);
			items.Add(o);
		}
        if (vvipItemObj != null)
        {
            items.Add(vvipItemObj);
        }
		
		grid.Reposition();

		// Reward button gate. Below 15 gifts, it is enabled when the user level exceeds the gift
		// count. From 15 gifts on, the threshold is the platinum bonus + 10000, or the level-15
		// sum + 10000 when there is no platinum bonus. For example, a sum of 50000 and a cost of
		// 60000 give a threshold of 60000, which passes, subject to EnablePlatinum.
		bool flag = false;
		int userGiftNum = VipM.GetUserGiftNum();
		
		
		int userLevel = VipM.GetUserVipLevel();
		if (userGiftNum < 15)
		{
			if (userLevel > userGiftNum)
			{
				flag = true;
			}
			else
			{
				flag = false;
			}
		}
		else
		{
			int userplatinum = VipM.GetUserPlatinumBonus();
			
			int? base1 = null;
			if (userplatinum == 0)
			{
				base1 = VipM.GetSumScoreByLevel(15) + 10000;
			}
			else
			{
				base1 = userplatinum + 10000;
			}
			if (base1 != null && !(base1 > VipM.GetUserVipCost()))
			{
				flag = true;
			}
			else
			{
				flag = false;
			}
			
			flag = flag && VipM.EnablePlatinum;
		}
		infoPanel.EnableButton(2, flag);
		// The charge-profit button is shown only above rank 10, and is enabled while some bonus
		// remains.
		if (rank > 10)
		{
			infoPanel.ShowButton(chargeProfigeIconIndex, true);
			infoPanel.EnableButton(chargeProfigeIconIndex, CanReturnBonus() > 0);
		}
	}
	
	/// <summary>
	/// The proportion is per mille: a sum of 20000 at 50 allows 1000, minus the amount already
	/// returned. A missing sum_return counts as 0, and the result can be negative.
	/// </summary>
	private int CanReturnBonus()
	{
		int charge_vip_proportion =
                        ME.user.dbase.Query("improvement/bind_gem_return").AsInt;
		int curSum = ME.user.dbase.Query("charge_vip/sum_score").AsInt;
		int canBonus = (int)(curSum * ((double)charge_vip_proportion / 1000.0));
		int alreadyBonus = 
		ME.user.dbase.Query("charge_vip/sum_return") != null ? ME.user.dbase.Query("charge_vip/sum_return").AsInt : 0;
		
		return canBonus - alreadyBonus;
	}
	
	void ClearItems()
	{
		foreach (GameObject obj in items)
		{
			DestroyImmediate(obj);
		}
		items.Clear();
	}
	private int ti = 0;
	/// <summary>
	/// A 5000-tick throttle shared with GetReward, so pressing either one blocks both until it
	/// expires.
	/// </summary>
	private void Tunnel()
	{
		if (GameUtil.Tick - ti < 5000)
		{
			return;
		}
		ti = GameUtil.Tick;
		Logic.Operation.CmdGetVipTunnel.Go();
	}
	
	/// <summary>
	/// Repeats InitVip's gift checks before sending CmdGetVipBonus, without the EnablePlatinum
	/// term.
	/// </summary>
	private void GetReward()
	{
		if (GameUtil.Tick - ti < 5000)
		{
			return;
		}
		ti = GameUtil.Tick;
		int userGiftNum = VipM.GetUserGiftNum();

		if (userGiftNum < 15)
		{
			Logic.Operation.CmdGetVipBonus.Go();
		}
		else
		{
			int userplatinum = VipM.GetUserPlatinumBonus();
			
			int? base1 = null;
			if (userplatinum == 0)
			{
				base1 = VipM.GetSumScoreByLevel(15) + 10000;
			}
			else
			{
				base1 = userplatinum + 10000;
			}
			if (base1 != null && !(base1 > VipM.GetUserVipCost()))
			{
				Logic.Operation.CmdGetVipBonus.Go();
			}
		}
	}
	
	/// <summary>
	/// For level 0, loads the gifts of level 16, puts selectedLevel back to 0 and selects the first
	/// gift. Otherwise it loads that level's gifts and privilege text.
	/// </summary>
	public void ShowVipInfo(int level)
	{
		if (level == 0)
		{
			selectedLevel = 16;
		}
		else
		{
			selectedLevel = level;
		}

		UpdateGift();
		selectedLevel = level;
		if (level == 0)
		{
			giftItems[0].SetSelected(true);
		}
		else
		{
			ShowPritageDesc();
		}
		
		
	}
	
	/// <summary>
	/// Fills gift slots in order and passes null to slots beyond the reward list. A missing or
	/// non-array reward leaves every slot unchanged.
	/// </summary>
	void UpdateGift()
	{
		LPCValue val = VipM.GetVipReward(selectedLevel);
		if (val == null || !val.IsArray)
		{
			return;
		}
		for (int i = 0; i < giftItems.Count; i++) 
		{
			VipGiftItem item = giftItems[i];
			if (i < val.AsArray.Count)
			{
				item.SetData(val.AsArray[i]);
			}
			else
			{
				item.SetData(null);
			}
		}
		
	}

	/// <summary>
	/// Clears the static gift selection first, so the panel shows the privilege text of
	/// selectedLevel rather than a gift's info.
	/// </summary>
	public void ShowPritageDesc()
	{
		
		if(VipGiftItem.selectItem != null)
		{
			VipGiftItem.selectItem.SetSelected(false);
			VipGiftItem.selectItem = null;			
		}
		infoPanel.UpdateText(VipM.GetVipPrivilegeInfo(selectedLevel));
	}
	
	public void ShowGiftInfo(string info) 
	{
		infoPanel.UpdateText(info);
	}


}
