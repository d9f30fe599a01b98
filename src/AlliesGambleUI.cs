/*
 * Runs the alliance gamble screen: donations grant spins, and each spin asks the server for a
 * result, then animates a highlight around eight circular slots until it stops on that slot. Init
 * wires the buttons, a server message hook and two user-field triggers, then CreateUI builds the
 * slots from the list Init fetched, so that order must hold. The dbase fields donate and
 * gang_gamble hold donation state and spins; triggers on them refresh graying and labels. isRuning
 * blocks spins during the animation, and OnDestroy removes Init's hooks.
 */
using UnityEngine;
using System;
using System.IO;
using System.Collections;
using System.Collections.Generic;

using Logic;
using static Logic.Operation;
using Logic.LPC;

public class AlliesGambleUI : MonoBehaviour 
{
    /// <summary>
    /// Donation tiers sent to the server and passed to CanDonate, which maps tiers 1 to 3 onto
    /// entries 0 to 2 of the donation condition list.
    /// </summary>
    public const int GANG_DONATE_NORMAL 	= 1;
	public const int GANG_DONATE_HIGH 		= 2;
	public const int GANG_DONATE_HUGE 		= 3;
	
	public const int DIALY_GANG_DONATE_TIMES = 2000000000;
	
	public List<AlliesGambleItem> itemList = new List<AlliesGambleItem>();

	public UILabel leftTime;
	
	public UILabel title1;
	public UILabel title2;
	public UILabel title3;
	
	public GameObject gambleItem;
	public GameObject gambleParent;
	public CButton startBtn;
	public CButton normalBtn;
	public CButton advBtn;
	public CButton hugeBtn;
	
	public Texture returnIcon;
	public Texture moneyIcon;
	public Texture gemIcon;
	public Texture greeIcon;
	
	private ScrollInfoPanel descPanel;
	
	/// <summary>
	/// Number of slots on the wheel; CreateUI builds this many and reads this many entries from the
	/// gamble info list.
	/// </summary>
	private int count = 8;
	
	/// <summary>
	/// Angle between neighbouring slots in radians, set in CreateUI to 2π/count, which is π/4 for
	/// eight slots. R is the circle's radius in local units.
	/// </summary>
	private float step;
	private float R = 140f;
	
	/// <summary>
	/// Slot chosen by the server for the last spin; -1 means the result carried no slot.
	/// </summary>
	private int curSelectedIndex = -1;
	
	private bool hasDonate = false;
	
	private bool isRuning = false;
	private LPCValue descValue;
	private LPCValue gambleListValue;
	
	public UILabel    baseDonateLabel;
	public UILabel    normalDonateLabel;
	public UILabel    advanceDonateLabel;
	
	private void Init()
	{
		var prefab  = ResourceLoader<GameObject, DefaultParser>.RawObject("prefabs/Background");
		GameObjectLoader.InstantiateLayer(prefab, transform);
		
		startBtn.ClickHandler += new CButton.Click(OnStartGambleEventHandler);
		
		normalBtn.ClickHandler += new CButton.Click(OnDonateEventHandler);
		advBtn.ClickHandler += new CButton.Click(OnDonateEventHandler);
		hugeBtn.ClickHandler += new CButton.Click(OnDonateEventHandler);
		
		// Spin results come back through this hook. OnDestroy removes it using the same message
		// name and owner string.
		MsgM.RegisterDoneHook("MSG_GANG_GAMBLE_RESULT", "AlliesGambleUI.cs",this.OnResultComing);
		
		// Trigger names are prefixed with this object's instance ID so OnDestroy can remove
		// exactly these two triggers. The names must stay identical in both places.
		ME.user.dbase.RegisterTriggerField(gameObject.GetInstanceID().ToString()+"donate",new string[]{"donate"},new Task(OnDonateOverEventHandler));
		ME.user.dbase.RegisterTriggerField(gameObject.GetInstanceID().ToString()+"gang_gamble",new string[]{"gang_gamble"},new Task(OnGambleOverEventHandler));

		// Any nonzero donate value counts as already donated, so all three donate buttons and
		// their titles start grayed.
		hasDonate = ME.user.dbase.Query("donate",0) == 0 ? false : true ; 
		
		if(hasDonate)
		{
			GrayCtr.StartGray(normalBtn.gameObject);
			GrayCtr.StartGray(advBtn.gameObject);
			GrayCtr.StartGray(hugeBtn.gameObject);

			SetTitleGray();
		}

		leftTime.text = string.Format(L.AlliesGambleUI_1, (int)ME.user.dbase.Query("gang_gamble",0));

		// The start button is usable only while gang_gamble shows spins remaining.
		if( ME.user.dbase.Query("gang_gamble",0) != 0)
		{
			GrayCtr.StopGray(startBtn.gameObject);
		}else
		{
			GrayCtr.StartGray(startBtn.gameObject);
		}
		
		// descValue holds one cost entry per donation tier. gambleListValue holds the bonuses
		// drawn on the slots, indexed by slot.
		descValue = ScriptM.Formula<LPCValue>("CALC_DONATE_CONDITION");
		gambleListValue = ScriptM.Formula<LPCValue>("CALC_DONATE_INFO",0);
		
		SetDonateConditon();
		
		// The cost labels are filled inside a try, so a failure there is logged instead of
		// escaping Init.
		try
		{
			baseDonateLabel.text     = COST.BASE_DONATE    .ToString();
			normalDonateLabel.text   = COST.NORMAL_DONATE   .ToString();
			advanceDonateLabel.text  = COST.ADVANCE_DONATE  .ToString();
		}
		catch(Exception e)
		{
			Debug.LogError(e);
		}
	}

    void Awake () 
    {
	    // Init and CreateUI are deferred together through the scheduler; CreateUI depends on
	    // gambleListValue, which Init sets.
	    Scheduler.Call(()=>{
			Init();
			CreateUI();
		} );
    }
    
    void OnDestroy()
    {
	    Scheduler.Call(()=>{
		    // Hooks are removed only while the game session is active.
		    if(ME.isInGame)
		    {
			    ME.user.dbase.RemoveTriggerField(gameObject.GetInstanceID().ToString()+"donate");
				ME.user.dbase.RemoveTriggerField(gameObject.GetInstanceID().ToString()+"gang_gamble");
				MsgM.RemoveDoneHook("MSG_GANG_GAMBLE_RESULT", "AlliesGambleUI.cs");
		    }
	    } );
    }
    
    private void CreateUI()
    {
	    step = Mathf.PI*2/count;
		GameObject item = null;
		for (int i = 0; i < count; i++)
		{
			item = GameObjectLoader.InstantiateLayer(gambleItem,gambleParent.transform);
			item.SetActive(true);
			item.transform.localPosition = GetItemPos(i);
			item.name = i.ToString();
			
			AlliesGambleItem gambleIcon = item.GetComponent<AlliesGambleItem>();
			gambleIcon.index = i;
			itemList.Add(gambleIcon);
			
			// Each slot takes the bonus at its own index, so the info list needs at least count
			// entries.
			gambleIcon.SetIcon(gambleListValue.AsArray[i],i);
			
			gambleIcon.OnClickEventHandler += this.OnClickGambleItemEventHandler;
		}
		
		// The shared info panel shows descriptions, a return button, and the money, gem and
		// gang_gem balances.
		var pre  = ResourceLoader<GameObject, DefaultParser>.RawObject("prefabs/InfoPanel");
		GameObject infoPanel = GameObjectLoader.InstantiateLayer(pre,transform);
		
		descPanel = infoPanel.GetComponent<ScrollInfoPanel>();
		descPanel.AddButton(returnIcon,OnReturnEventHandler);
		descPanel.AddAttribInfo("money",moneyIcon);
		descPanel.AddAttribInfo("gem",gemIcon);
		descPanel.AddAttribInfo("gang_gem",greeIcon);
    }
    
    private Vector3 GetItemPos(int index)
	{
		if(index < 0)
		{
			return new Vector3(0,0,0);
		}
		
		// Angles start two steps before the top, so slot 2 sits at the top. With R = 140 and step
		// = π/4, slot 2 gives (0, 140), slot 0 gives (-140, 0) and slot 3 gives about (99, 99), so
		// indices rise clockwise.
		float delta_x = R * Mathf.Sin(step*(index - 2));
		float delta_y = R * Mathf.Cos(step*(index - 2));
		
		return new Vector3(delta_x,delta_y,0);
	}
    
    //end UI init
    
    #region default button hook event handle
    
    private void OnDonateEventHandler(GameObject sender)
    {
	    // The donate flag is re-read here because the trigger handler does not update hasDonate
	    // after a donation.
	    hasDonate = ME.user.dbase.Query("donate",0) == 0 ? false : true ;
	    
	    if(hasDonate)
	    {
		    App.alart.Show(L.AlliesGambleUI_2);
		    return;
	    }
	    
	    // The pressed button is identified by its GameObject name, so the three buttons need
	    // distinct names. A tier is sent only if CanDonate passes.
	    if(sender.name == normalBtn.name && CanDonate(GANG_DONATE_NORMAL))
	    {
		    CmdCorpsDonate.Go(GANG_DONATE_NORMAL);
	    }else if(sender.name == advBtn.name && CanDonate(GANG_DONATE_HIGH))
	    {
		    CmdCorpsDonate.Go(GANG_DONATE_HIGH);
	    }else if(sender.name == hugeBtn.name && CanDonate(GANG_DONATE_HUGE))
		{
			CmdCorpsDonate.Go(GANG_DONATE_HUGE);
		}
    }
    
    private bool CanDonate(int level)
    {
	    // Tiers 1 to 3 become indexes 0 to 2 into descValue.
	    level -- ;
	    // Gem costs can be paid from gems and gang_gem together; for example, 30 gems and 20
	    // gang_gem cover a cost of 50.
	    int total_jinDing = ME.user.QueryGem() + ME.user.QueryAttrib("gang_gem");
	    int total_money = ME.user.QueryAttrib("money");
	    bool flag = true;
		
		// Only money and gem costs are checked against the balance; any other cost type lets the
		// donation through.
		string costType = descValue.AsArray[level].AsMapping["cost_type"].AsString;
		
		if(costType == "money")
		{
			int cost_num = descValue.AsArray[level].AsMapping["cost_value"].AsInt;
			
			if(cost_num > total_money)
			{
				// A shortfall shows the matching prompt and blocks the request: a money shortfall
				// opens the money dialog, and a gem shortfall opens the recharge dialog.
				MenuFactory.ShowMoneyExcDialog(L.AlliesGambleUI_3,gameObject,null);
				flag = false;
			}
		}
		
		if(costType == "gem")
		{
			int cost_num = descValue.AsArray[level].AsMapping["cost_value"].AsInt;
			if(cost_num > total_jinDing)
			{
				MenuFactory.ShowRechargeDialog();
				flag = false;
			}
			
		}
		
		return flag;
    }
    
    /// <summary>
    /// Fires when donate changes. The donate buttons and titles gray out, and the start button is
    /// enabled if spins were granted.
    /// </summary>
    private void OnDonateOverEventHandler(object para,object[] list)
    {
	    if( ME.user.dbase.Query("gang_gamble",0) != 0)
		{
			GrayCtr.StopGray(startBtn.gameObject);
		}
		leftTime.text = string.Format(L.AlliesGambleUI_5,(int)ME.user.dbase.Query("gang_gamble",0));
		GrayCtr.StartGray(normalBtn.gameObject);
		GrayCtr.StartGray(advBtn.gameObject);
		GrayCtr.StartGray(hugeBtn.gameObject);
		SetTitleGray();
    }
    
    /// <summary>
    /// Fires when gang_gamble changes and keeps the start button and the remaining-spins label in
    /// step with the count.
    /// </summary>
    private void OnGambleOverEventHandler(object para,object[] list)
    {
	    if( ME.user.dbase.Query("gang_gamble",0) != 0)
		{
			GrayCtr.StopGray(startBtn.gameObject);
		}else
		{
			GrayCtr.StartGray(startBtn.gameObject);
		}
		leftTime.text = string.Format(L.AlliesGambleUI_6,(int)ME.user.dbase.Query("gang_gamble",0));
    }
    
    private void OnReturnEventHandler(int index)
    {
	    // Returning sends the group info request before closing this screen.
	    CmdGroupInfo.Go();
	    Destroy(gameObject);
    }
    
    private void OnStartGambleEventHandler(GameObject sender)
    {
	    // Clicks are ignored while the highlight is still moving.
	    if(isRuning)
	    {
		    return;
	    }
	    
		// A spin needs at least one remaining spin and a daily count below the limit; otherwise an
		// alert names the failed check.
		if( ME.user.dbase.Query("gang_gamble",0) <= 0 )
		{
			App.alart.Show(L.AlliesGambleUI_7);
			return;
		}
		
		if( ME.user.dbase.Query("daily_gang_gamble",0) >= DIALY_GANG_DONATE_TIMES)
		{
			App.alart.Show(L.AlliesGambleUI_8);
			return;
		}
		
		// The description is cleared before the request so the previous slot's text does not
		// linger during the spin.
		descPanel.UpdateText(String.Empty);
		
		CmdGangGamble.Go();
    }
    
    private void OnResultComing(string cmd,LPCValue para)
    {
	    // The server reply carries the winning slot index; -1 starts no animation.
	    curSelectedIndex = para.AsMapping["index"].AsInt;
	    
	    if(curSelectedIndex == -1)
	    {
		    return;
	    }
	    
	    Loop(curSelectedIndex);
    }
    
    private void OnLoopFinishEventHandler(AlliesGambleItem sender)
    {
	    // Clearing isRuning here re-enables spins only after the highlight has stopped.
	    isRuning = false;
	    
	    SoundPlay.Play("ef_btn_026",false,false);
		leftTime.text = string.Format(L.AlliesGambleUI_9,(int)ME.user.dbase.Query("gang_gamble",0));
		
		// The reward dialog gets two entries: the won bonus with its type and amount, and a title
		// entry with fixed content text.
		LPCValue items = LPCValueFactory.CreateArray();
		LPCValue item = LPCValueFactory.CreateMapping();
		LPCValue item2 = LPCValueFactory.Create("title");
		LPCValue item3 = LPCValueFactory.CreateMapping();
		
		item.AsMapping.Add("bonus_type",sender.v.AsMapping["type"]);
		item.AsMapping.Add("amount",sender.v.AsMapping["amount"]);
		item3.AsMapping.Add("bonus_type", item2);
		item3.AsMapping.Add("content", LPCValueFactory.Create(L.AlliesGambleUI_10));
		items.AsArray.Add(item);
		items.AsArray.Add(item3);
		
		RewardDialog.ShowReward(items);
		
		descPanel.UpdateText(sender.GetDesc());

		// When no spins are left, the start button is grayed.
		if(ME.user.dbase.Query("gang_gamble",0) == 0)
		{
			GrayCtr.StartGray(startBtn.gameObject);
		}
    }
    
    private void OnClickGambleItemEventHandler(AlliesGambleItem sender)
    {
	    descPanel.UpdateText(sender.GetDesc());
    }
    #endregion
    
    /// <summary>
    /// Darkens a widget and all of its descendants recursively, multiplying RGB by 0.6 and alpha by
    /// 0.8.
    /// </summary>
    private void MakeItGray(Transform target)
	{
		if(target == null)
		{
			return;
		}
		
		UIWidget widget = target.GetComponent<UIWidget>();
		if( widget != null )
		{
			widget.color = new Color(widget.color.r*0.6f, widget.color.g*0.6f, widget.color.b*0.6f,widget.color.a*0.8f);
		}
				
		for( int i = 0, len = target.transform.childCount; i < len; ++i ) 
		{
			Transform child = target.transform.GetChild(i);
			MakeItGray(child);
		}
	}
	
	/// <summary>
	/// Brightens recursively by 1.67, roughly undoing MakeItGray's 0.6, and sets alpha to 1 instead
	/// of restoring the previous value.
	/// </summary>
	private void MakeItNormal(Transform target)
	{
		if(target == null)
		{
			return;
		}
		UIWidget widget  = target.GetComponent<UIWidget>();
		if( widget != null )
		{
			widget.color = new Color(widget.color.r*1.67f, widget.color.g*1.67f, widget.color.b*1.67f,1);
		}
		for( int i = 0, len = target.transform.childCount; i < len; ++i ) 
		{
		    Transform child = target.transform.GetChild(i);
			MakeItNormal(child);
		}
	}
	
	/// <summary>
	/// Grays each title with NGUI color tags: one before every plus sign and one at the start. For
	/// example, "A+B" becomes "[8e8e8e]A[8e8e8e]+B".
	/// </summary>
	private void SetTitleGray()
	{
		if(title1 != null)
		{
			if(title1.text.IndexOf("+") > -1)
			{
				title1.text = title1.text.Replace("+", string.Format("{0}+","[8e8e8e]"));
			}
			title1.text = "[8e8e8e]" + title1.text;
		}

		if(title2 != null)
		{
			if(title2.text.IndexOf("+") > -1)
			{
				title2.text = title2.text.Replace("+", string.Format("{0}+","[8e8e8e]"));
			}
			title2.text = "[8e8e8e]" + title2.text;
		}

		if(title3 != null)
		{
			if(title3.text.IndexOf("+") > -1)
			{
				title3.text = title3.text.Replace("+", string.Format("{0}+","[8e8e8e]"));
			}
			title3.text = "[8e8e8e]" + title3.text;
		}
	}
    
    private void Loop(int result)
    {
	    // The int overload of Random.Range excludes the upper bound, so 2 or 3 extra full laps are
	    // added. For example, result 5 with 2 laps gives 21, and 21 % 8 = 5, so the highlight ends
	    // on the chosen slot.
	    int random = UnityEngine.Random.Range(2,4);
	    result += count * random;
	    
	    // Each step waits 0.3 / 8 = 0.0375, passed as 37.5 to WaitForMSeconds.
	    float delta = 0.3f/count;
	    
	    // All masks, including any turned on by a click, are cleared so only the moving highlight
	    // shows.
	    foreach( AlliesGambleItem child in itemList )
	    {
		    child.mask.gameObject.SetActive(false);
	    }
	    
	    Coroutine.DispatchService(LoopCirle(result,delta),gambleItem);
    }
    
    private IEnumerator LoopCirle(int result,float delta)
    {
	    int cur = 0;
	    int i = 0;
	    
	    isRuning = true;
	    
	    // Steps run from 0 to result inclusive. Each step unlights the previous slot, wrapping
	    // from slot 0 back to slot count-1, then lights the current slot with a tick sound.
	    while(i <= result)
	    {
		    cur = i % count;

			if( cur == 0 && itemList[count-1].mask != null)
			{
				itemList[count - 1].mask.gameObject.SetActive(false);
			}else
			{
				if( itemList[cur - 1].mask != null)
				    itemList[cur - 1].mask.gameObject.SetActive(false);
			}
			if( itemList[cur].mask != null)
			{
			    itemList[cur].mask.gameObject.SetActive(true);
			    SoundPlay.Play("ef_btn_030",false,false, SoundPlay.SoundPlayMode.IMMEDIATELY);
			}
		    
		    yield return new WaitForMSeconds(delta*1000);
		    i++;
	    }
		// cur holds the last lit slot, which is the one the server chose, and it is handed to the
		// finish handler.
		if(itemList[cur] != null)
		{
		    OnLoopFinishEventHandler(itemList[cur]);
		}
    }
	
	private void SetDonateConditon()
	{
	}
}
