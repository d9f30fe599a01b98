/*
 * Builds the enchase material grid from the user's "blacksmith_enchase" mapping and refreshes it
 * whenever that field changes, with the same Awake, Start, Init and Redraw order as the enchant
 * grid. DataInit sorts the owned ids by their enchase sort value, Init grows rows of four
 * EnchaseItem slots, and Redraw fills them. InitButtons offers enchase and decompose for the
 * selected item. DoEnchase is the one path that both the button and drag drops use to send an
 * "enchase" command.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using Logic;
using static Logic.Operation;
public class EnchaseUI : MonoBehaviour
{
	const int bagNum = 6;
	public UIGrid grid;
	public UIDraggablePanel draggablePanel;
	public GameObject Item;
	public Texture enchaseTex;
	public Texture decomposeTex;
	public static EnchaseUI singleton;

	private List<int> dataSort = new List<int>();
	private List<GameObject> items = new List<GameObject>();
	public Logic.LPC.LPCValue data;

	void Awake()
	{
		Scheduler.Call( () => {
			singleton = this;
			Logic.ME.user.dbase.RegisterTriggerField(gameObject.GetInstanceID().ToString(),
				new string[] {"blacksmith_enchase"},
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
		int maxLine = Mathf.CeilToInt(dataSort.Count / 4f);
		maxLine = Mathf.Max(maxLine, bagNum);
		maxLine = Mathf.Min(maxLine, Mathf.CeilToInt(BlackSmithUIM.GetMaxEnchaseNum() / 4f));
		// For maxLine 8, this gives a scroll wheel factor of 6.
		draggablePanel.scrollWheelFactor = maxLine - 3 + 1;
		for (int i = 0; i < maxLine; ++i)
		{
			// Rows that already exist are skipped, so an Init triggered by a data change only adds
			// rows.
			if(i <= items.Count / 4 - 1) continue;
			GameObject item = GameObjectLoader.InstantiateLayer(Item, grid.transform);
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
		if (EnchaseItem.selectedItem != null && EnchaseItem.selectedItem.propId > 0) 
		{
			BlackSmithUI.singleton.infoPanel.AddButton(enchaseTex, (index) =>
		    {
					DoEnchase(EnchaseItem.selectedItem.propId);
			});
			BlackSmithUI.singleton.infoPanel.AddButton(decomposeTex,(index) =>
		    {
				// Decomposing asks for confirmation first. The message is built from 20 and the
				// character mapped to the item's color in decomposeColor2Char, and only the
				// confirm callback sends resolve_hierogram.
				MenuFactory.ShowBoolDialogAltSound(string.Format(L.BlackSmith_11,20,BlackSmithUIM.decomposeColor2Char[BlackSmithUIM.GetEnchaseColor(EnchaseItem.selectedItem.propId)].ToString()), string.Empty,
				delegate (GameObject dialog){
					CmdBlackSmithAction.Go("resolve_hierogram", Logic.Operation.PackArgs
			                                   (
			                                   	"enchase_id", EnchaseItem.selectedItem.propId
			                                   	)
			                                   );
				}, "ef_btn_029");
			});
	   }
	}

	public void DoEnchase(int propId)
	{
		string pos = EquipM.SelectEquipPos(BlackSmithUI.singleton.GetEquipProp().Query<int>("equip_type"), Logic.ME.user.GetRid());
		// A position list that is not an array allows any equipment. Otherwise the equipment's
		// position must appear in the list; if it does not, the description is shown with the
		// error sound and nothing is sent.
		if(BlackSmithUIM.GetEnchasePos(propId).IsArray && BlackSmithUIM.GetEnchasePos(propId).AsArray.IndexOf(Logic.LPC.LPCValueFactory.Create(pos)) < 0)
		{
			App.alart.Show(BlackSmithUIM.GetEnchasePosDasc (propId, false));
            SoundPlay.Play("ef_btn_001", false, false, SoundPlay.SoundPlayMode.INTERRUPT);
			return;
		}
        CmdBlackSmithAction.Go("enchase", Logic.Operation.PackArgs
                                                  (
                                                  	"equipment_rid", BlackSmithUI.singleton.rid,
                                                  	"enchase_id", propId
                                                  	)
                                                  );
		SoundPlay.Play("ef_btn_025", false, false, SoundPlay.SoundPlayMode.INTERRUPT);
	}
	void DataInit()
	{
		data = Logic.ME.user.Query("blacksmith_enchase");
        dataSort.Clear();
		if (data == null || (!data.IsMapping)) return;
		foreach (int id in data.AsMapping.Keys)
		{
            if(data.AsMapping[id].AsInt <= 0) continue;
            dataSort.Add(id);
		}
        // Higher sort values come first, and ties go by ascending id. Because Redraw fills from
        // the end, slot 0 gets the lowest sort value and, among equal values, the highest id.
        dataSort.Sort((x, y) => {
            if (BlackSmithUIM.GetEnchaseSort(x) < BlackSmithUIM.GetEnchaseSort(y))
                return 1;
            else if (BlackSmithUIM.GetEnchaseSort(x) > BlackSmithUIM.GetEnchaseSort(y))
                return -1;
            else
            {
                if (x > y) return 1;
                else if (x < y) return -1;
                else return 0;
            }
        });
	}
	void Redraw()
	{
		if (!gameObject.activeInHierarchy) return;

		grid.Reposition();
		for (int i = 0; i < items.Count; ++i)
		{
			EnchaseItem es = items[i].GetComponent<EnchaseItem>();
			if (es == null) es = items[i].AddComponent<EnchaseItem>();
			if(i < dataSort.Count)
					es.SetData(dataSort[dataSort.Count - 1 - i]);
			else
					es.SetData(0);
		}

		// Re-selecting after the refill refreshes the info and buttons for the selected item.
		if (EnchaseItem.selectedItem != null) EnchaseItem.selectedItem.SetSelected(true);

	}
}
