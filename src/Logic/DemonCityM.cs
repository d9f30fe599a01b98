/*
 * Derives demon-city challenge state for the current user from the devil task record, keyed by
 * "devil@" plus the user's rid, and from the devil instance table. The task mapping supplies step
 * (furthest reached), cur_step and cd, while table rows map each step to its belong layer name,
 * function, jigsaw suit, button name and mainline prerequisite. Layer getters collect distinct
 * belong names in table order. bonusOnFinish holds a pending completion reward; its presence
 * drives canReturn and firstPass.
 */
using System;
using System.Collections.Generic;
using Iparam;
using Logic.LPC;


namespace Logic
{
	///<summary>
	/// 魔城工具类
	///
	///</summary>
	public class DemonCityM
	{
		/// <summary>
		/// Pending reward payload for a finished run; null means nothing to claim.
		/// </summary>
		public static Logic.LPC.LPCValue bonusOnFinish = null;
		///是否有可领取的物品
		public static bool canReturn
		{
			get
			{
				if (bonusOnFinish == null)return false;
				return true;
			}
		}
		///通过是否是首次完成魔城
		public static bool firstPass
		{
			get 
			{
				// First pass requires a pending reward whose task_type is devil and whose
				// first_passs flag is 1.
				if (canReturn == true && bonusOnFinish.AsMapping["task_type"].AsString == "devil" 
				    && bonusOnFinish.AsMapping["first_passs"].AsInt == 1)
				{
					return true;
				}
				return false;
			}
		}
		
		
		///获取层
		public static List<string> Layers
		{
			get
			{
				// Collects distinct belong names in table order, so layers appear in the order
				// their first row is listed.
				List<string> layers = new List<string>();
				foreach (IRow devil in GameConfig_devil_instance.instance.Values)
				{
					if(layers.Contains(devil.Query<string>("belong")))continue;
					layers.Add(devil.Query<string>("belong"));
				}
				return layers;
			}
		}
		///玩家是否开启魔城
		public static bool Enable
		{
			get
			{
				// The feature unlocks at level 58.
				return ME.user.QueryAttrib("level") >= 58;
			}
		}
		///玩家挑战过的层
		public static List<string> FightedLayers
		{
			get
			{
				List<string> layers = new List<string>();
				// Returns null when locked but an empty list when unlocked with no task record, so
				// callers must handle both.
				if (!Enable)return null;
				LPCValue task = TaskM.GetTaskInfo("devil@"+ME.GetRid());
				if (task == null)return layers;
				int maxDevil = task.AsMapping["step"].AsInt;

				foreach (IRow devil in GameConfig_devil_instance.instance.Values)
				{
					// Stops at the first row beyond the reached step, which relies on rows being
					// enumerated by ascending step.
					if (devil.Query<int>("step") > maxDevil) break;
					if(layers.Contains(devil.Query<string>("belong")))continue;
					layers.Add(devil.Query<string>("belong"));
				}
				return layers;
			}
		}
		
		
		///获取本次挑战到达的层数
		public static int MaxStep
		{
			get
			{
				LPCValue task = TaskM.GetTaskInfo("devil@"+ME.GetRid());
				if (task == null)return 0;
				return task.AsMapping["step"].AsInt;
			}
		}
		///当前战斗step
		public static int CurrStep
		{
			get
			{
				LPCValue task = TaskM.GetTaskInfo("devil@"+ME.GetRid());
				// A missing cur_step reads as 0.
				if (task == null || task.AsMapping["cur_step"] == null) return 0;
				return task.AsMapping["cur_step"].AsInt;
			}
		}
		///当前战斗层
		public static string CurrLayer
		{
			get
			{
				LPCValue task = TaskM.GetTaskInfo("devil@"+ME.GetRid());
				if (task == null)return string.Empty;
				int step = CurrStep;
				IRow row = DemonCityM.GetInstanceInfo(step);
				if (row == null)return string.Empty;
				return row.Query<string>("belong");
			}
		}
		///通过的本次挑战到达的层belong
		public static string MaxLayer
		{
			get
			{
				LPCValue task = TaskM.GetTaskInfo("devil@"+ME.GetRid());
				if (task == null)return string.Empty;
				int step = task.AsMapping["step"].AsInt;
				// At step 1 or below the reached layer is the current one.
				if (step <= 1)return CurrLayer;
				string mainline = DemonCityM.GetMainline(MaxStep);

				// If the reached step cannot be fought now or its mainline prerequisite is unmet,
				// the step before it is used, e.g. step 12 on cooldown reports step 11's layer.
				if (!DemonCityM.CanFight(step) || !DemonCityM.CanEnterNext(FightedLayers.Count, mainline))
				{
					step-=1;
				}
				string belong = DemonCityM.GetInstanceInfo(step).Query<string>("belong");
				// Falls back to the current layer when the chosen step's belong is empty.
				if (string.IsNullOrEmpty(belong))
				{
					belong = CurrLayer;
				}
				return belong;
			}
		}
		///获取CD
		private static int GetCD()
		{
			LPCValue task = TaskM.GetTaskInfo("devil@"+ME.GetRid());
			// A missing cd counts as no cooldown.
			if (task != null && task.AsMapping["cd"] != null) 
				return task.AsMapping["cd"].AsInt;
			return 0;
			
		}
		///获取本次挑战的等级是否可战
		public static bool CanFight(int step)
		{
			if (GetCD() == 0)
			{
				return true;
			}
			// With a nonzero cd only steps below it can be fought: cd 5 allows step 3 but not step
			// 5.
			return GetCD() > step; 
		}
		///魔城打通
		public static bool AllFinished
		{
			get
			{
				if (GameConfig_devil_instance.instance != null)
				{
					// Checks the layer of the row whose step equals the table's row count minus
					// one.
					IRow row = GameConfig_devil_instance.instance.FindByKey("step", GameConfig_devil_instance.instance.Count - 1);
					if (row != null)
					{
						string belong = row.Query<string>("belong");
						List<InstanceMapRound> roundsListAll = new List<InstanceMapRound>();
						List<IRow> steps= FindSteps(belong);
						for (int j = 0; j < steps.Count; j++)
						{					
							InstanceMapRound roundInfo = new InstanceMapRound(false, j, steps[j].Query<int>("step"));
							roundsListAll.Add(roundInfo);
						}
						LPCValue bonus = ME.user.Query("ins_bonus");
						if (bonus != null && bonus.IsArray)
						{							
							for (int i=0; i<roundsListAll.Count; i++)
							{
								InstanceMapRound instanceMapRound = roundsListAll[i];
								// Round numbers are 1-based into ins_bonus; rounds past the end of
								// the array are left unchanged.
								foreach (int roundNumber in new List<int>(instanceMapRound.RoundBonusID.Keys))
								{
									if (roundNumber - 1 < bonus.AsArray.Count)
									{
										instanceMapRound.RoundBonusID[roundNumber] = (int)bonus.AsArray[roundNumber - 1].AsInt;
									}
								}
							}
							// Counts rounds whose CheckStatus with argument 1 returns true.
							int canFightCount = roundsListAll.FindAll((InstanceMapRound c) => 
							{
								bool status = true;
								return c.CheckStatus(L.InstancePanel_Data_1, 1) == status;												
							}).Count;
							// Finished only when the reached step equals the table's row count and
							// exactly three rounds pass the check.
							if ((MaxStep == HighestStep) && (canFightCount == 3))
							{
								return true;
							}
						}
					}
				}
				return false;
			}
		}
		///获取本次可以挑战的剩余次数（0或1)
		public static int GetRemindTimes()
		{
			// One attempt remains exactly when there is no cooldown.
			if (GetCD() == 0)
			{
				return 1;
			}
			return 0;
		}
		///根据belong(第几层)，返回这层的所有step信息
		public static List<IRow> FindSteps(string belong)
		{   
			List<IRow> steps = new List<IRow>();
			foreach (IRow devil in GameConfig_devil_instance.instance.Values)
			{
				if(devil.Query<string>("belong") != belong)continue;
				steps.Add(devil);
			}
			return steps;
		}
		///返回描述
		public static string FindDesc(int step)
		{
			IRow row = GameConfig_devil_instance.instance.FindByKey("step", step);
			if (row != null)
			{
				// The description is returned with a trailing newline; an unknown step gives an
				// empty string.
				return string.Format("{0}\n", row.Query<string>("desc"));
			}
			return string.Empty;
		}
		///根据step，返回相关副本信息
		public static IRow GetInstanceInfo(int step)
		{
			return GameConfig_devil_instance.instance.FindByKey("step", step);
		}
		///总层数
		public static int HighestStep
		{
			get
			{
				if (GameConfig_devil_instance.instance != null)
				{
					return GameConfig_devil_instance.instance.Count;
				}				
				return 0;
			}
		}
		///是否为魔城副本
		public static bool IsDemonInstance(string name)
		{
			foreach (IRow item in GameConfig_devil_instance.instance.Values)
			{   
				if (item.Query<string>("name") == name)
				{
					return true;
				}
			}
			return false;
		}
		///对应function名
		public static string GetFunctionName(int step)
		{
			IRow row = GameConfig_devil_instance.instance.FindByKey("step", step);
			if (row != null)
			{
				return row.Query<string>("function");
			}
			return string.Empty;
		}
		///拼图套装id
		public static int GetJigsawSuitID(int step)
		{
			IRow row = GameConfig_devil_instance.instance.FindByKey("step", step);
			if (row != null)
			{
				return row.Query<int>("jigsaw");
			}
			return 0;
		}
		///是否是卓越魔城
		public static bool GetIsSublime(int step)
		{
			IRow row = GameConfig_devil_instance.instance.FindByKey("step", step);
			// Sublime steps are those whose function column is exactly sublime.
			if (row != null && !string.IsNullOrEmpty(row.Query<string>("function")) && row.Query<string>("function") == "sublime")
			{
				return true;
			}
			return false;
		}
		///button名
		public static string GetBtnName(int step)
		{
			IRow row = GameConfig_devil_instance.instance.FindByKey("step", step);
			if (row != null)
			{
				return row.Query<string>("btn_name");
			}
			return string.Empty;
		}
		///获取挑战前置任务ID
		public static string GetMainline(int step)
		{
			IRow row = GameConfig_devil_instance.instance.FindByKey("step", step);
			if (row != null)
			{
				return row.Query<string>("mainline");
			}
			return string.Empty;
		}
		///根据层名获取该层最大的step
		public static string GetStepByCn(string cn)
		{
			// Tracks the largest step in the named layer; returns empty when none is found or
			// every matching step is 0 or less.
			int step = 0;
			if (GameConfig_devil_instance.instance != null)
			{
				foreach(IRow row in GameConfig_devil_instance.instance.Values)
				{
					if (row != null)
					{
						if (row.Query<string>("belong") == cn && row.Query<int>("step") > step)
						{
							step = row.Query<int>("step");
						}
					}
				}
			}
			if (step > 0)
			{
				return step.ToString();
			}
			return string.Empty;
		}

		///是否达到条件,显示拼图活动开启特效
		public static bool IsShowJigsawEffect(int suitID)
		{
			LPCMapping row = JigsawM.GetUserSuitData(suitID);

			// The effect shows only when daily_money is 0, the jigsaw open time is not later than
			// server time, and owned pieces differ from the suit's limit.
			if (row["daily_money"].AsInt != 0 || JigsawM.GetJigsawAC(suitID) > Communicate.ServerTime || row["own"].AsInt == JigsawM.GetJigsawLimit(suitID))
			{
				return false;
			}
			return true;
            
		}
		///是否可以进入下一层
		public static bool CanEnterNext(int curLayer, string mainline)
		{
			// An empty mainline means no prerequisite; otherwise that checkpoint must exist with
			// value 1.
			if (!string.IsNullOrEmpty(mainline))
			{
				Dictionary<string, int> checkPoints = InstanceM.CheckPoints;

				if (!checkPoints.ContainsKey(mainline) || checkPoints[mainline]!=1)
				{
					return false;
				}
			}
			return true;
		}

	}
}
