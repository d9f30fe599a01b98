/*
 * One row of the equipment identify list. SetData uses the equipment's stored identify results and
 * config to decide whether slot index is locked, maxed, free, money-priced or gem-priced, and it
 * stores the cost. The click handler set up in Init checks those stored costs against the player's
 * money and gems, throttles repeats, and sends an identify action for slot index + 1. Init runs
 * through Scheduler.Call from Awake, so the widget fields are filled only once that call has run.
 */
using UnityEngine;
using Logic;
using static Logic.Operation;
using Logic.LPC;


// recast item
public class EquipIdentifyItem: MonoBehaviour
{
	UILabel desc;
	GameObject btn;
	UILabel btnLabel;
	UILabel costLabel;
	UILabel freeLabel;
	UITexture unit;

	string rid;
	int index;
	int gemCost;
	int moneyCost;
	/// <summary>
	/// The identify result this slot already holds, or null when it has none yet.
	/// </summary>
	LPCValue data;//identify data
	/// <summary>
	/// Tick of the last sent request; clicks within 5000 ticks of it are dropped.
	/// </summary>
	int ti;
	bool canIdentify;
	
	void Awake()
	{
		Scheduler.Call(delegate() {
			Init();	
		});
	}
	
	void Init()
	{
		desc = U3DUtil.FindChild(gameObject, "Desc").GetComponent<UILabel>();
		btn = U3DUtil.FindChild(gameObject, "Button");
		btnLabel = U3DUtil.FindChild(btn, "Label").GetComponent<UILabel>();
		costLabel = U3DUtil.FindChildDeep(gameObject, "Cost").GetComponentInChildren<UILabel>();
		freeLabel = U3DUtil.FindChildDeep(gameObject, "Free").GetComponent<UILabel>();
		unit =  U3DUtil.FindChildDeep(gameObject, "Unit").GetComponent<UITexture>();
		
		btn.GetComponent<CButton>().ClickHandler += delegate(GameObject sender) {
            if(!canIdentify)
            {
                return;
            }
			if (ME.user.QueryAttrib("money") < moneyCost)
			{
				MenuFactory.ShowMoneyExcDialog(L.BaggageTotemContainer_2, null, null);
				return;
			}
			if (ME.user.QueryAttrib("gem") < gemCost)
			{
				MenuFactory.ShowRechargeDialog();
				return;
			}
			if (GameUtil.Tick - ti < 5 * 1000)
			{
				return;
			}
			ti = GameUtil.Tick;

			LPCValue para = LPCValueFactory.CreateMapping();
			para.AsMapping.Add("equipment_rid", LPCValueFactory.Create(rid));
			// Slots are zero-based here but sent one-based, so row 0 sends times 1.
			para.AsMapping.Add("times", LPCValueFactory.Create(index + 1));
			CmdBlackSmithAction.Go("identify", para);
		};
	}

	public void SetData(string rid, int i, LPCValue v)
	{
		// Resetting ti lets the first click after new data go out without waiting for the
		// throttle.
		ti = 0;
		this.rid = rid;
		index = i;
		data = v;
		Property equip = Rid.FindObjectByRid(rid);
		int equipType = equip.Query<int>("equip_type");
		string[] bindInfo = EquipM.GetBindInfo(equipType);
		string bindKey = bindInfo[0];
		LPCValue identifyValue = equip.Query("prop_ex/identified");
        // Without a result, the row previews the config column prop{index} for the equipment's
        // bind position through a script formula. Otherwise it shows the current result.
        if (v == null)
        {
            IRow row = GameConfig_blacksmith_identify.instance.FindByKey("pos", bindKey);
            LPCValue identifyOldValue = LPCRestoreString.RestoreFromString(row.Query<string>(string.Format("prop{0}", index)));
            string desc = ScriptM.Formula<string>("GENERATE_IDENTIFY_EQUIP_PROPS", new object[]{equip, identifyOldValue});
            this.desc.text = string.Format(L.BlackSmith_15,desc);
        }
        else
        {
            this.desc.text = "[ffc75a]" + string.Format(L.BlackSmith_16, PropM.GetPropDesc(v));
        }
		
		// A slot opens only once earlier ones are identified. With no record, only slot 0 is open.
		// With a record of N entries, slots 0 to N are open; for example, N = 1 locks slot 2
		// because 1 < 2.
		if ((identifyValue == null && index > 0) || (identifyValue != null && identifyValue.IsArray && identifyValue.AsArray.Count < index))
		{
		    canIdentify = false;
            freeLabel.gameObject.SetActive(false);
            costLabel.transform.parent.gameObject.SetActive(false);
            btnLabel.text = L.BlackSmith_17;
            GrayCtr.StartGray(btn);
            desc.color = ColorHex.GetColor(0x8e8e8e);
            return;
		}
		

		IRow maxRow = GameConfig_blacksmith_identify.instance.FindByKey("pos", bindKey);
		LPCValue maxValue = LPCRestoreString.RestoreFromString(maxRow.Query<string>(string.Format("prop{0}", index)));

          
        // The script formula decides whether this slot's result has reached the config maximum; a
        // maxed row is grayed and shows no price.
        bool isReach = ScriptM.Formula<bool>("CALC_IDENTIFY_MAX_VALUE", new object[]{ equip, maxValue, data });
        if(isReach)
        {
            canIdentify = false;
            
            btnLabel.text = L.BlackSmith_19;
            GrayCtr.StartGray(btn);
            freeLabel.gameObject.SetActive(false);
            costLabel.transform.parent.gameObject.SetActive(false);
            return;
        }
        
        
        // The shared scroll position is claimed by the first usable row to reach here while the
        // value is still negative.
        if (EquipIdentify.scrollBarValue < 0)
        {
            EquipIdentify.scrollBarValue = index;
        }
        canIdentify = true;
        GrayCtr.StopGray(btn);
        desc.color = ColorHex.GetColor(0xd9d9d9);
        if (v == null)
        {
            btnLabel.text = "[b6ff83]" + L.BlackSmith_17;
        }
        else
        {
            btnLabel.text ="[b6ff83]"+ L.BlackSmith_18;
        }


		int cost = ScriptM.Formula<int>("CALC_IDENTIFY_EQUIP_COST", new object[]{ equip, index, v});
		// The very first identify, on slot 0 with no recorded results, is free.
		if ((identifyValue == null || !identifyValue.IsArray || identifyValue.AsArray.Count == 0) && index == 0)
		{
		    moneyCost = 0;
            gemCost = 0;
            freeLabel.text = L.BlackSmith_20;
            freeLabel.gameObject.SetActive(true);
            costLabel.transform.parent.gameObject.SetActive(false);
			return;
		}

		// A new identify on slot 1 or 2 costs money, and every other priced case costs gems. The
		// cost box sits 26 units further right for money than for gems.
		if (data == null && (index == 1 || index == 2))
		{
			gemCost = 0;
			moneyCost = cost;
			costLabel.text = cost.ToString();
			costLabel.transform.parent.gameObject.SetActive(true);
			unit.mainTexture = BlackSmithUI.singleton.moneyTex;
			costLabel.transform.parent.localPosition = new Vector3(26, costLabel.transform.parent.localPosition.y, costLabel.transform.parent.localPosition.z);
			freeLabel.gameObject.SetActive(false);
			return;
		}

		moneyCost = 0;
		gemCost = cost;
		costLabel.text = cost.ToString();
		costLabel.transform.parent.gameObject.SetActive(true);
		unit.mainTexture = BlackSmithUI.singleton.gemTex;
		costLabel.transform.parent.localPosition = new Vector3(0, costLabel.transform.parent.localPosition.y, costLabel.transform.parent.localPosition.z);
		freeLabel.gameObject.SetActive(false);
	}
}
