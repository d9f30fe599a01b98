/*
 * Builds the enchant material grid from the user's "blacksmith_enchant" mapping and rebuilds it
 * whenever that field changes. DataInit sorts the owned ids into dataSort by color group, and Init
 * must run after it because it sizes the rows from that list. Init adds rows of four EnchantItem
 * slots, and Redraw gives each slot an id. InitButtons turns EnchantItem.selectedItem into enchant
 * and compose buttons. IsEnchantEnough and ValidateDegree are the checks that both the buttons and
 * drag drops run before an enchant command is sent.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using Logic;
using static Logic.Operation;

public class EnchantUI : MonoBehaviour
{
	public UIGrid grid;
	public UIDraggablePanel draggablePanel;
	public GameObject Item;
	public Texture enchantTex;
	public Texture composeTex;
	public static EnchantUI singleton;
	public List<GameObject> items = new List<GameObject>();
	const int bagNum = 6;
	private List<int> dataSort = new List<int>();
	public static int enchantItemPropId;
	public Logic.LPC.LPCValue data;

	void Awake()
	{
		Scheduler.Call( () => {
			singleton = this;
			
			// The trigger is keyed by this object's instance id, the same key OnDestroy removes.
			// Each change re-sorts the data, adds any rows now needed and refills the slots.
			Logic.ME.user.dbase.RegisterTriggerField(gameObject.GetInstanceID().ToString(),
				new string[] {"blacksmith_enchant"},
				new Task((object para, object[] list) => {
				DataInit();
				Init();
				Redraw();
			}));
			DataInit();
		});
	}
	void Start()
	{
		Scheduler.Call( () => {
			Init();
			Redraw();
		});
	}
	void OnEnable()
	{
		Scheduler.Call( () => {
			Redraw();
		});
	}

	void OnDestroy()
	{
		Logic.ME.user.dbase.RemoveTriggerField(gameObject.GetInstanceID().ToString());
	}
	void Init()
	{
		// One row per four ids, at least bagNum rows, capped at the maximum enchant count. For 30
		// ids and a cap of 40: ceil(7.5)=8, max(8,6)=8, min(8,10)=8 rows.
		int maxLine = Mathf.CeilToInt(dataSort.Count / 4f);
		maxLine = Mathf.Max(maxLine, bagNum);
		maxLine = Mathf.Min(maxLine, Mathf.CeilToInt(BlackSmithUIM.GetMaxEnchantNum() / 4f));
		draggablePanel.scrollWheelFactor = maxLine - 3 + 1;
		for (int i = 0; i < maxLine; ++i)
		{
			// Rows that already exist are skipped. With 24 slots, 24/4-1 = 5, so rows 0 to 5 are
			// skipped, and a repeated Init only grows the grid.
			if(i <= items.Count / 4 - 1) continue;
			GameObject item = GameObjectLoader.InstantiateLayer(Item, grid.transform);
			item.name = i.ToString();
			item.SetActive(true);
			items.Add(item.FindChild("Item0"));
			items.Add(item.FindChild("Item1"));
			items.Add(item.FindChild("Item2"));
			items.Add(item.FindChild("Item3"));
		}
		grid.Reposition();
	}
	
	public void InitButtons()
	{
		BlackSmithUI.singleton.ClearButtons();
		if (EnchantItem.selectedItem != null && EnchantItem.selectedItem.propId > 0) 
		{
			BlackSmithUI.singleton.infoPanel.AddButton(enchantTex,(index) =>
			{
				if(!ValidateDegree()) return;
				if(!IsEnchantEnough())
				{
					MessageM.ShowMessage(L.EnchantUI_1);
					SoundPlay.Play("ef_btn_001", false, false, SoundPlay.SoundPlayMode.INTERRUPT);
					return;
				}
				CmdBlackSmithAction.Go("enchant", Logic.Operation.PackArgs
				                                   (
				                                   	"equipment_rid", BlackSmithUI.singleton.rid,
				                                   	"enchant_id", EnchantItem.selectedItem.propId
				                                   	)
				                                   );
				SoundPlay.Play("ef_btn_025", false, false, SoundPlay.SoundPlayMode.INTERRUPT);
			});
			if(BlackSmithUIM.GetPropertyColor(EnchantItem.selectedItem.propId) != "[e4751b]")
			BlackSmithUI.singleton.infoPanel.AddButton(composeTex,(index) =>
		    {
					//暗金是终极颜色,无法合成;
					if(10 > EnchantItem.selectedItem.count)
					{
						// At least 10 of the material are required. The dialog's upper value is
						// the count rounded down to a multiple of 10, so a count of 37 gives 30.
						App.alart.Show(string.Format(L.BlackSmith_9, 10));
						return;
					}
					BuyInputDialog.ShowDialog
					(
						L.BlackSmith_24, 
						string.Format(L.BlackSmith_25, 
						BlackSmithUIM.GetPropertyName(EnchantItem.selectedItem.propId),
						BlackSmithUIM.GetColorNextLevel(EnchantItem.selectedItem.propId)),
						L.BlackSmith_26 + BlackSmithUIM.GetColorNextLevel(EnchantItem.selectedItem.propId) + L.BlackSmith_29, 
						L.BlackSmith_28,
						L.BlackSmith_27, 
						100, 10, 
						EnchantItem.selectedItem.count - EnchantItem.selectedItem.count % 10, 
						0.1, 
						(count)=>
						{
							CmdBlackSmithAction.Go("smelt_material", Logic.Operation.PackArgs
					                                   (
					                                   	"enchant_id", EnchantItem.selectedItem.propId,
					                                   	"cost_num", count
					                                   	)
					                                   );
		});
			}); 
	   }
	}
	public bool IsEnchantEnough()
	{
		// The required amount comes from a formula fed with the equipment's level_request.
		// selectedItem must be set before this runs, because its prop id is read here.
		int max = ScriptM.Formula<int>("CALC_ENCHANT_MATERIAL_MAX_NUM", new object[]{BlackSmithUI.singleton.GetEquipProp().Query<int>("level_request")});
		int myNum = BlackSmithUIM.GetMyEnchantNum(EnchantItem.selectedItem.propId);
		if(myNum < max) return false;
		return true;
	}

	void DataInit()
	{
		data = Logic.ME.user.Query("blacksmith_enchant");

		dataSort.Clear();

		// dataSort is cleared before this check, so a missing or non-mapping field leaves an empty
		// grid rather than stale ids.
		if (data == null || (!data.IsMapping)) return;
		List<int> gray = new List<int>();
		List<int> blue = new List<int>();
		List<int> yellow = new List<int>();
		List<int> purple = new List<int>();

		// Ids whose count is zero or below are dropped. The rest are grouped by color, with
		// unknown colors going to gray. Each group is sorted by id and appended in the order gray,
		// blue, yellow, purple.
		foreach (int id in data.AsMapping.Keys)
		{
			if(data.AsMapping[id].AsInt <= 0) continue;
			string color = BlackSmithUIM.GetPropertyColor(id);
			switch (color)
			{
					case "[d9d9d9]":
					gray.Add(id);
					break;
					case "[46bfb8]":
					blue.Add(id);
					break;
					case "[ffc75a]":
					yellow.Add(id);
					break;
					case "[e4751b]":
					purple.Add(id);
					break;
					default:
					gray.Add(id);
					break;
			}
		}
		gray.Sort();
		blue.Sort();
		yellow.Sort();
		purple.Sort();
		dataSort.AddRange(gray);
		dataSort.AddRange(blue);
		dataSort.AddRange(yellow);
		dataSort.AddRange(purple);
	}
	void Redraw()
	{
		if (!gameObject.activeInHierarchy) return;
		grid.Reposition();
	    // Slots are filled from the end of dataSort, so slot 0 gets the last purple id and the
	    // grid runs from purple down to gray. Slots beyond the data are cleared with 0.
	    for (int i = 0; i < items.Count; ++i)
	    {
	        EnchantItem ei = items[i].GetComponent<EnchantItem>();
	        if (ei == null) ei = items[i].AddComponent<EnchantItem>();
	        if (i < dataSort.Count)
	            ei.SetData(dataSort[dataSort.Count - 1 - i]);
	        else
	            ei.SetData(0);
	    }
	    if (EnchantItem.selectedItem != null) EnchantItem.selectedItem.SetSelected(true);
	}
	
	public bool ValidateDegree()
	{
		// positionNum ends as the index of the last totem2pos threshold the degree reaches, or -1
		// if the degree is below the first. With thresholds 0, 10, 20 and degree 15, it is 1.
		int positionNum = -1;
		for(int i = 0;i<BlackSmithUIM.totem2pos.Count;i++)
		{
			if(BlackSmithUI.singleton.GetEquipDegree() < BlackSmithUIM.totem2pos[i])
			break;
			positionNum = i;
		}
        Logic.LPC.LPCValue specialValue = BlackSmithUI.singleton.GetEquipProp().Query("enchant_cost");
        // Enchanting is refused when enchant_cost has more valid entries than positionNum. At or
        // past the last threshold only the base message is shown; otherwise the message also names
        // the equipment's position type.
        if (specialValue != null && specialValue.IsArray && BlackSmithUIM.GetValidEnchantCount(specialValue.AsArray) > positionNum)
        {
            if(BlackSmithUI.singleton.GetEquipDegree() >= BlackSmithUIM.totem2pos[BlackSmithUIM.totem2pos.Count-1])
			    App.alart.Show(L.BlackSmith_33);
            else
            {
                string posStr = EquipM.pos2type[EquipM.SelectEquipPos(BlackSmithUI.singleton.GetEquipProp().Query<int>("equip_type"), Logic.ME.user.GetRid())] as string;
				App.alart.Show(L.BlackSmith_33+string.Format(L.BlackSmith_34,posStr));
            }

			SoundPlay.Play("ef_btn_001", false, false, SoundPlay.SoundPlayMode.INTERRUPT);
			return false;
        }
		return true;
	}
}
