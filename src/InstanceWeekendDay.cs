/*
 * A weekend-event instance round whose level, vigor and icon are read from config tables by its
 * instance name. Entry is gated by the user's weekend progress, offset by the parent stage.
 */
using System.Collections.Generic;

using UnityEngine;

using Logic;

public class InstanceWeekendDay : InstanceMapRound
{
	private string cnInstanceName;

	public int lv;
	
	public string ParentName;
	
	public InstanceWeekendDay() { }
	
	public InstanceWeekendDay(string cnInstanceName, int index, string parentName)
	{
		this.cnInstanceName = cnInstanceName;
		this.index = index;
		this.ParentName = parentName;
		// Every round bonus ID for this instance starts at 0 in RoundBonusID.
		List<int> roundBonusList = InstanceM.GetRoundBonusIDByName(Cn());
		foreach (int id in roundBonusList)
		{
			RoundBonusID.Add(id, 0);
		}
	}

	public override string Cn()
	{
		return cnInstanceName;
	}

	public override int Level
	{
		get { return GameConfig_instance.FindByName(cnInstanceName).Query<int>("request_level"); }
	}

	public override int Vigor
	{
		get { return GameConfig_instance.FindByName(cnInstanceName).Query<int>("vigor"); }
	}

	public override bool EnterEnable
	{
		get
		{
			if (ActivitySceneM.curASType == ActivitySceneM.ASType.Weekend && ActivitySceneM.weekendEnable)
			{
				// Each later parent stage subtracts five more. For example, weekend_cp 12 under
				// Weekendday3 leaves 2, opening indexes 0 to 2. With no weekend_cp at all, index 0
				// is still allowed.
				int cp = ME.user.Query<int>("weekend_cp");
				if (ParentName == "Weekendday2")
					cp -= 5;
				else if (ParentName == "Weekendday3")
					cp -= 10;
				else if (ParentName == "Weekendday4")
					cp -= 15;
				if ((ME.user.Query("weekend_cp") == null && index == 0)
					|| index <= cp)
				{
					return true;
				}
			}
			return false;
		}
	}

	public override int Icon
	{
		get { return GameConfig_rno2instance.instance.FindByKey("instance", cnInstanceName).Query<int>("icon"); }
	}

	public override string Title
	{
		get { return cnInstanceName; }
	}
}
