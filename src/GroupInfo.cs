/*
 * Shows the group's level, experience bar and fund. Awake publishes the instance as singleton and
 * registers a group info hook and a gang_money trigger; Start requests group info so that the hook
 * fills the labels. The hook key is the fixed string "GroupInfo.cs", not a per-instance ID, and
 * OnDestroy removes both listeners only while ME.isInGame.
 */
using UnityEngine;
using Logic;
using Logic.LPC;
using static Logic.Operation;

public class GroupInfo: MonoBehaviour 
{
	public UILabel expLabel;
	public UILabel levelLabel;
	public UILabel gangMoney;
	public UISprite expMask;

	public const int GROUP_MAX_LEVEL = 10;//帮派最大等级

	public static GroupInfo singleton;

	void Awake()
	{
		Scheduler.Call(() =>
		{
			singleton = this;
			MsgM.RegisterDoneHook("MSG_NOTIFY_GROUP_INFO", "GroupInfo.cs",  delegate(string cmd, LPCValue para)
			{
				int money = ME.user.QueryAttrib("gang_money");
				gangMoney.text = string.Format(L.GroupInfo_1, money);
				// The level is capped at GROUP_MAX_LEVEL, and the experience needed comes from
				// GANG_LEVEL_UP_EXP for the next level, also capped.
				int level = Mathf.Min(para.AsMapping["value"].AsMapping["level"].AsInt, GROUP_MAX_LEVEL);
				levelLabel.text = level.ToString();
				int currentExp = 0, maxExp = 0;
				maxExp = ScriptM.Formula<int>("GANG_LEVEL_UP_EXP", new object[] { Mathf.Min(level + 1, GROUP_MAX_LEVEL) });
				LPCValue data = para.AsMapping["value"].AsMapping["exp"];
				if (data != null) currentExp = data.AsInt;
				// At max level the label is blanked and maxExp is set to currentExp, so cha
				// becomes 0 and the mask's x scale is 0.
				if (level == GROUP_MAX_LEVEL)
				{
					expLabel.text = string.Empty;
					maxExp = currentExp;
				}
				else
				{
					expLabel.text = string.Format("{0}/{1}", currentExp, maxExp);
				}

				// The mask's x scale is 220 times the missing fraction: currentExp 30 of maxExp
				// 100 gives cha 70 and a scale of 154. A maxExp of 0 gives 0 without dividing.
				int cha = Mathf.Abs(maxExp - currentExp);
				Vector3 scale = expMask.transform.localScale;
				expMask.transform.localScale = new Vector3((maxExp == 0)? 0 : (220f * cha / maxExp), scale.y, scale.z);
			});

			
			ME.user.dbase.RegisterTriggerField(gameObject.GetInstanceID().ToString(), new string[]{"gang_money"}, new Task(delegate(object para, object[] list)
			{
				gangMoney.text = string.Format(L.GroupInfo_1, ME.user.QueryAttrib("gang_money"));
			}));
			
		});
	}

	void Start()
	{
		CmdGroupInfo.Go();
	}

	void OnDestroy()
	{
		if (ME.isInGame)
		{
			MsgM.RemoveDoneHook("MSG_NOTIFY_GROUP_INFO", "GroupInfo.cs");
			ME.user.dbase.RemoveTriggerField(gameObject.GetInstanceID().ToString());
		}
	}

	void UpdateData(object para, object[] list)
	{
		LPCValue data = GroupM.GetMyGroupInfo();
		levelLabel.text = string.Format(L.GroupInfo_2, data.AsMapping[string.Empty]);
		App.log.Print("{0}", data);
		
	}
	
}
