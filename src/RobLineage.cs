/*
 * Shows up to six targets to rob lineage chips from and lets the user pick one, refresh the list
 * or rob. Each target is an array that RobLineageItem displays. This panel reads index 0 as the
 * command argument, 6 as the already-robbed flag, 7 as the lineage id and 8 as the chip index.
 * Server messages and changes to the player's lineage_chip or charge_vip fields reload the list
 * through RefreshPlayers, which also clears the selection. OnEnable rebuilds the shared info
 * panel's buttons.
 */
using System.Collections.Generic;
using UnityEngine;
using Logic;
using Logic.LPC;
using static Logic.Operation;

public class RobLineage : MonoBehaviour {
	public UITexture halfIcon;
	public UILabel RobTimes;
	public UILabel RobTip;
	public Texture returnBtn;
	public Texture refreshBtn;
	public Texture robBtn;

	public Texture gem;
	public Texture money;

	/// <summary>
	/// This holds the target array of the current selection. The rob button reads it.
	/// </summary>
	public LPCValue data;

	public List<GameObject> items;

	private GameObject selected;

	
	private void Awake()
	{
		Scheduler.Call(delegate()
		{
			ResourceCtr.DownLoad("Textures/monsterHalfIcon/" + "monsterhalficon_30019", 
				delegate(UnityEngine.Object ob)
				{
					if(halfIcon == null)
						return;
					halfIcon.mainTexture = ob as Texture;
				});
			RobTip.text = L.RobLineage_12;
			RobTimes.text = string.Format(L.RobLineage_1,LineageChipM.GetRobLeftCount());
			// The hook and both triggers are keyed so that OnDestroy can remove them. The triggers
			// share this object's instance id.
			MsgM.RegisterDoneHook("msg_update_rob_lineage_targets", "RobLineage",
			          delegate(string cmd, LPCValue para)
			          {
				RefreshPlayers();
			});
			ME.user.dbase.RegisterTriggerField(gameObject.GetInstanceID().ToString(), new string[]{"lineage_chip"},
			                                             new Task(delegate(object para, object[] list) {
				RefreshPlayers();
			}));
			// A charge_vip change also re-applies the current selection after refreshing.
			ME.user.dbase.RegisterTriggerField(gameObject.GetInstanceID().ToString(), new string[]{"charge_vip"},
			                                             new Task(delegate(object para, object[] list) {
				RefreshPlayers();
				SetSelected(selected);

			}));
		});
	}
	
	// Use this for initialization
	void Start () {
		InitPlayers();
	}
	
	void OnDestroy () {
		Scheduler.Call(delegate()
		{
			MsgM.RemoveDoneHook("msg_update_rob_lineage_targets", "RobLineage");
			if(ME.isInGame)
				ME.user.dbase.RemoveTriggerField(gameObject.GetInstanceID().ToString());
		});
	}

	void InitPlayers(){
		LPCValue list = LineageChipM.GetRobTargetList();
		if(list == null || !list.IsArray)
			return;
		for (int i = 0; i < list.AsArray.Count; ++i)
		{
			LPCValue data = list.AsArray[i];
			items[i].SetActive(true);
			items[i].GetComponent<RobLineageItem>().SetData(data);
			// Click handlers are added only here, once from Start. RefreshPlayers reuses the same
			// slots without adding handlers again.
			items[i].GetComponent<CButton>().ClickHandler += SetSelected;
		}
	}

	void SetSelected(GameObject sender){
		// A null sender clears the text and disables the rob button.
		if(sender == null){
			DevilBlood.singleton.infoPanel.UpdateText(string.Empty);
			DevilBlood.singleton.infoPanel.EnableButton(2,false,false);
			return;
		}
		selected = sender;
		data = selected.GetComponent<RobLineageItem>().data;
		// Robbing is allowed only if the target has not been robbed yet (index 6 is 0) and some
		// robs are left.
		DevilBlood.singleton.infoPanel.EnableButton(2, data.AsArray[6].AsInt == 0 && LineageChipM.GetRobLeftCount() > 0, false);
		if(data.AsArray[6].AsInt == 0 && LineageChipM.GetRobLeftCount() > 0)
		{
			// The first rob is free. While GetRobCount is below 3 the cost is shown in money, and
			// after that in gems.
			if(LineageChipM.GetRobCount() > 0)
			{
				if(LineageChipM.GetRobCount() < 3)
					DevilBlood.singleton.infoPanel.SetButtonCost(2,LineageChipM.GetWillRobCountCost(),money);
				else
					DevilBlood.singleton.infoPanel.SetButtonCost(2,LineageChipM.GetWillRobCountCost(),gem);
			}else
			{
				DevilBlood.singleton.infoPanel.SetButtonShowFree(2);
			}
		}

		int lineageId = data.AsArray[7].AsInt;
		int chipIdx = data.AsArray[8].AsInt;
		string info = string.Empty;
		info += string.Format("[ffc75a]{0}\n",data.AsArray[1].AsString);
		info += string.Format(L.RobLineage_2);
		info += string.Format(L.RobLineage_3,data.AsArray[2].AsString);
		info += string.Format(L.RobLineage_4,data.AsArray[4].IsUndefined?"0":data.AsArray[4].AsString);
		info += string.Format(L.RobLineage_5,data.AsArray[5].AsString);
		// The message differs depending on whether the player already holds a positive count of
		// that chip of that lineage. chipIdx is shown 1-based.
		if(LineageChipM.GetLineageByID(lineageId) != null && LineageChipM.GetLineageByID(lineageId).AsArray.Count > chipIdx && LineageChipM.GetLineageByID(lineageId).AsArray[chipIdx].AsInt > 0)
		{
			info += string.Format(L.RobLineage_6, LineageM.GetLineageName(lineageId), chipIdx + 1);
		}else
		{
			info += string.Format(L.RobLineage_7, LineageM.GetLineageName(lineageId), chipIdx + 1);
		}
		DevilBlood.singleton.infoPanel.UpdateText(info);
	}

	void RefreshPlayers(){
		Scheduler.Call(delegate()
		                        {
			LPCValue list = LineageChipM.GetRobTargetList();
			if(list == null || !list.IsArray)
				return;
			RobTimes.text = string.Format(L.RobLineage_8,LineageChipM.GetRobLeftCount());
			for (int i = 0; i < list.AsArray.Count; ++i)
			{
				LPCValue data = list.AsArray[i];
				items[i].SetActive(true);
				items[i].GetComponent<RobLineageItem>().SetData(data);
			}
			// Slots past the list's length, up to six, are hidden.
			for (int i = list.AsArray.Count; i < 6; ++i)
			{
				items[i].SetActive(false);
			}
			SetSelected(null);
		});
	}

	void OnEnable()
	{
		Scheduler.Call(
			delegate()
		    {
				ScrollInfoPanel panel = DevilBlood.singleton.infoPanel;
				panel.Clear();
				panel.ClearButton();
				panel.AddButton(returnBtn, delegate(int index)
				                {
					DevilBlood.singleton.Close();
				});
					
				panel.AddButton(refreshBtn, delegate(int index)
				                {
					// The gem check runs only after the user confirms, and a shortfall opens the
					// recharge dialog instead of sending the command.
					MenuFactory.ShowBoolDialogAltSound(string.Empty, string.Format(L.RobLineage_9,COST.REFRESH_PLAYERS),
					   delegate(UnityEngine.GameObject dialog)
					   {
						if(ME.user.QueryAttrib("gem") < COST.REFRESH_PLAYERS)
						{
							MenuFactory.ShowRechargeDialog();
							return;
						}
						CmdRefreshRobLineageTargets.Go();
						}, "ef_btn_005");
				});
				panel.AddButton(robBtn, delegate(int index)
				                {
					// This repeats the cost rules of SetSelected, checking money for the first
					// three robs and gems after that.
					if(data != null && data.IsArray && data.AsArray[6].AsInt == 0)
					{
						if(LineageChipM.GetRobCount() < 3 && (ME.user.QueryAttrib("money") < LineageChipM.GetRobCountCost()))
						{
							MenuFactory.ShowMoneyExcDialog(L.RobLineage_10,null,null);
							return;
						}
						if(LineageChipM.GetRobCount() >= 3 && (ME.user.QueryGem() < LineageChipM.GetRobCountCost()))
						{
							MenuFactory.ShowRechargeDialog();
							return;
						}
						// The player's rob_lineage_show field is set to 1 before the rob command
						// is sent.
						ME.user.Set("rob_lineage_show", LPCValueFactory.Create(1));
						CmdRobLineage.Go(data.AsArray[0].AsString);
					}
				});
				LPCValue list = LineageChipM.GetRobTargetList();
				// Refresh is enabled only when exactly six targets are loaded.
				if(list == null || !list.IsArray || list.AsArray.Count != 6)
				{
					panel.EnableButton(1, false, false);	
				}else
				{
					panel.EnableButton(1, true, false);
				}
				panel.EnableButton(2, false, false);
				SetSelected(selected);
			});
	}
}
