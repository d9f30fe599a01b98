/*
 * Refine panel for the equipment selected in BlackSmithUI. It builds MAX_REFINE_NUM rows, and on
 * each refresh it marks the rows up to the equipment's refine_level as done, the next row as
 * purchasable and the rest as locked. While the panel is active, a trigger on the equipment's
 * blacksmith_degree refreshes the rows, plays an effect and updates the degree display.
 * EquipRefineItem is one such row. Its click handler checks money, gems, a repeat throttle and the
 * degree the script requires, then sends a refine action for the next level.
 */
using UnityEngine;
using System.Collections.Generic;

using Logic;
using static Logic.Operation;
using Logic.LPC;

/// <summary>
///  refine panel
/// </summary>
public class EquipRefineUI : MonoBehaviour
{
    [HideInInspector]
	public string rid;
	public GameObject equipItem;
	public UIGrid grid;
	public GameObject itemPrefab;
	/// <summary>
	/// Filled once with MAX_REFINE_NUM rows by InitEquip. UpdateEquip indexes it directly, so
	/// refine_level must not exceed MAX_REFINE_NUM.
	/// </summary>
	List<EquipRefineItem> items = new List<EquipRefineItem>();
	const int MAX_REFINE_NUM = 5;

	void Awake()
	{
		Scheduler.Call(delegate() {
			InitEquip();
		});
	}
	
	void Start()
	{
		Scheduler.Call(delegate(){
			SetEquip(BlackSmithUI.singleton.rid); // pass  rid

			// The trigger key combines the instance id with the field name, and OnDestroy removes
			// the same key.
			BlackSmithUI.singleton.GetEquipProp().dbase.RegisterTriggerField(gameObject.GetInstanceID() + "blacksmith_degree", new string[]{"blacksmith_degree"}, 
						new Task(delegate(object cmd, object[] para) {
							// Changes that arrive while the panel is hidden are skipped; OnEnable
							// refreshes the rows on the next show.
							if (gameObject.activeInHierarchy)
							{
								UpdateEquip();
								Coroutine.DispatchService(BlackSmithUI.singleton.EffEquip(equipItem), gameObject, null, string.Empty);
								BlackSmithUI.singleton.SetDegree(equipItem);
							}
						}));
		});
	}

	void OnEnable()
	{
		BlackSmithUI.singleton.ClearButtons();
		BlackSmithUI.singleton.SetDegree(equipItem);
		UpdateEquip();
	}

	void OnDestroy()
	{
		Scheduler.Call(delegate()
		{
			// Removal goes through the rid saved by SetEquip; if that equipment no longer exists,
			// there is nothing to remove.
			Property equip = Rid.FindObjectByRid(rid);
			if (equip == null)
			{
				return;
			}
			equip.dbase.RemoveTriggerField(gameObject.GetInstanceID() + "blacksmith_degree");
		});
	}

	void InitEquip()
	{
		for (int i = 0; i < MAX_REFINE_NUM; ++i)
		{
			GameObject go = (GameObject)GameObjectLoader.InstantiateLayer(itemPrefab, grid.transform);
			go.SetActive(true);
			EquipRefineItem item = go.AddComponent<EquipRefineItem>();
			items.Add(item);
		}
	}

	public void SetEquip(string rid)
	{
		this.rid = rid;
		UITexture icon = U3DUtil.FindChildDeep(equipItem, "Icon").GetComponent<UITexture>();
		UISprite color =  U3DUtil.FindChildDeep(equipItem, "Color").GetComponent<UISprite>();
		ResourceCtr.DownLoad(TextureLoader.GetItemIconTexture(BlackSmithUI.singleton.GetEquipProp().GetClassID()), delegate(UnityEngine.Object ob) {
			// The icon arrives asynchronously and the widget may be gone by then, so a destroyed
			// texture is left alone.
			if (icon == null)
			{
				return;
			}
			icon.mainTexture = ob as Texture;
		});

		// Each listed color value picks a frame sprite, and any other value hides the frame.
		switch (BlackSmithUI.singleton.GetEquipProp().Query<int>("color"))
		{
			case 194:
				color.gameObject.SetActive(true);
				color.spriteName = "图标（蓝）";
				break;

			case 197:
				color.gameObject.SetActive(true);
				color.spriteName = "图标（暗金）";
				break;

			case 195:
                color.gameObject.SetActive(true);
				color.spriteName = "图标（黄）";
				break;

			case 196:
                color.gameObject.SetActive(true);
				color.spriteName = "图标（绿）";
				break;
                
            default:
                color.gameObject.SetActive(false);
                break;

		}
		
		UpdateEquip();
	}

	void UpdateEquip()
	{
		Property equip = BlackSmithUI.singleton.GetEquipProp();
		if (equip == null)
		{
			return;
		}


		int refineLevel = equip.QueryAttrib("refine_level");
		// With refine_level 2, for example, rows 1 and 2 show as done, row 3 shows its cost and
		// can be clicked, and rows 4 and 5 stay grayed with no cost.
		for (int i = 0; i < refineLevel; ++i)
		{
			EquipRefineItem item = items[i];
			item.SetData(rid, i + 1, true, false);
		}
		for (int i = refineLevel; i < MAX_REFINE_NUM; ++i)
		{
			EquipRefineItem item = items[i];
			if (i == refineLevel)
			{
				item.SetData(rid, i + 1, false, true);
			}
			else
			{
				item.SetData(rid, i + 1, false, false);
			}
		}
        BlackSmithUI.singleton.ShowInfo("equip",0,false,false);
	}
}

/// <summary>
/// refine item
/// </summary>
public class EquipRefineItem : MonoBehaviour
{
	UILabel desc;
	GameObject btn;
    UILabel costLabel;
	UILabel btnLabel;
	UITexture unit;
	int gemCost;
	int moneyCost;
	string rid;
	bool bCanRefine;
	/// <summary>
	/// Tick of the last sent request, used as a 5000-tick throttle and reset by SetData.
	/// </summary>
	int ti;
	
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
        unit =  U3DUtil.FindChildDeep(gameObject, "Unit").GetComponent<UITexture>();
		
		btn.GetComponent<CButton>().ClickHandler += delegate(GameObject sender) {
			if (!bCanRefine) {   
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

			Property equip = Rid.FindObjectByRid(rid);
			// The request uses refine_level + 1 from the equipment, not the row index. Only the
			// next-level row is clickable, so the two agree.
			int oldValue = equip.QueryAttrib("refine_level");
			int curValue = equip.QueryAttrib("blacksmith_degree");
			int reqValue = ScriptM.Formula<int>("CALC_REFINE_BLACKSMITH_DEGREE", new object[]{ oldValue + 1});
			// The degree requirement is checked again here because the row stays clickable even
			// when its description shows the requirement is unmet.
			if (curValue < reqValue)
			{
				App.alart.Show(string.Format(L.EquipRefineUI_1, reqValue));
				return;
			}
			LPCValue para = LPCValueFactory.CreateMapping(); 
			para.AsMapping.Add("equipment_rid", LPCValueFactory.Create(rid));
			para.AsMapping.Add("times", LPCValueFactory.Create(oldValue + 1));
			CmdBlackSmithAction.Go("refine", para);
		};
	}
	
	/// <summary>
	/// index is the one-based refine level this row stands for. bRefine marks a level already
	/// reached, and bShowCost marks the next one to buy. If the rid no longer resolves, the row is
	/// left unchanged.
	/// </summary>
	public void SetData(string rid, int index, bool bRefine, bool bShowCost)
	{
		ti = 0;
		this.rid = rid;
		Property equip = Rid.FindObjectByRid(rid);
		if (equip == null)
		{
			return;
		}

		// A reached level shows its bonus in highlighted text, with the button grayed and no cost.
		if (bRefine)
		{
			desc.text ="[ffc75a]"+ string.Format(L.EquipRefineUI_3, ScriptM.Formula<int>("CALC_REFINE_EQUIP_ADD_ATT", new object[]{ index }));
			costLabel.transform.parent.gameObject.SetActive(false);
			GrayCtr.StartGray(btn);
			bCanRefine = false;
			btnLabel.text = L.BlackSmith_3;
			return;
		}

		costLabel.transform.parent.gameObject.SetActive(bShowCost);
		int reqValue = ScriptM.Formula<int>("CALC_REFINE_BLACKSMITH_DEGREE", new object[]{ index});
		int curValue = equip.QueryAttrib("blacksmith_degree");
		// When the degree is too low, the description is grayed and shows the required value
		// instead of the bonus.
		if (curValue < reqValue)
		{
            desc.text ="[8e8e8e]"+ string.Format(L.EquipRefineUI_4, reqValue);  
		}
		else
		{
			desc.text = string.Format(L.EquipRefineUI_2, ScriptM.Formula<int>("CALC_REFINE_EQUIP_ADD_ATT", new object[]{ index }));
		}
			
		if (bShowCost)
		{
			int cost = ScriptM.Formula<int>("CALC_REFINE_GEM_COST", new object[]{ equip, index});
			moneyCost = 0;
			gemCost = cost;
			costLabel.text = cost.ToString();

			// Levels 1 and 2 are paid in money and later ones in gems; the cost box moves 26 units
			// right for the money icon.
			if (index == 1 || index == 2)
			{
                moneyCost = cost;
                gemCost = 0;
				unit.mainTexture = BlackSmithUI.singleton.moneyTex;
				costLabel.transform.parent.localPosition = new Vector3(26, costLabel.transform.parent.localPosition.y, costLabel.transform.parent.localPosition.z);
			}
			else
			{
				moneyCost = 0;
				gemCost = cost;
				unit.mainTexture = BlackSmithUI.singleton.gemTex;
				costLabel.transform.parent.localPosition = new Vector3(0, costLabel.transform.parent.localPosition.y, costLabel.transform.parent.localPosition.z);
			}

            GrayCtr.StopGray(btn);
            bCanRefine = true;
            btnLabel.text ="[b6ff83]"+ L.BlackSmith_3;
		}
		else
		{
            // Rows beyond the next level have no price and a grayed, inactive button.
            moneyCost = 0;
            gemCost = 0;
			bCanRefine = false;
			GrayCtr.StartGray(btn);
            btnLabel.text =L.BlackSmith_3;
		}
	}
}
