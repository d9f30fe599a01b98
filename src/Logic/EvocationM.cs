/*
 * Client-side state for the evocation feature, filled from server payloads by SetEvoInfoData and
 * read by the Evocation screen and the rate queries. SetEvoInfoData records the day's count per
 * attrib, stores any harvest results, then dispatches on the oper string to the screen instance
 * when one exists. Harvest state lives in arrEvoGet, strSelEvoType and bInHarvest;
 * ClearEvoInfoData resets all three plus strOper, while the do_evocation path clears only the
 * first two. The type, rate and time fields drive the special-offer checks.
 */
using System;
using UnityEngine;

using Logic.LPC;

namespace Logic
{
	public class EvocationM
	{
		// 系统提供给用户的信息
		public static LPCValue arrEvoGet = LPCValueFactory.CreateArray();
		public static string strSelEvoType = string.Empty; //用户选择的灵魂方式

		// 系统自动发给用户的信息
		public static bool fast_mode = false; // 是否系统提供快速收获
		/// <summary>
		/// Per-attrib day counters, taken from today_times.
		/// </summary>
		public static int iEvoNum_SP = 0;
		public static int iEvoNum_BSP = 0;
		public static int iEvoNum_GSP = 0;
		public static string strOper = string.Empty;

		/// <summary>
		/// Stays true after a harvest until ClearEvoInfoData runs, which stops a menu operation
		/// from switching back to the evocation view.
		/// </summary>
		private static bool bInHarvest = false;

		/// <summary>
		/// Set true by the first mapping payload and not reset anywhere in this class.
		/// </summary>
		public static bool Init = false ;
		
		#region new data ~ evocation information
		// 新版新增功能数据  灵魂沸腾，灵瞳升级， 灵魂升级
		public static LPCValue evocationNew = LPCValueFactory.CreateMapping() ;
		public static int type = 0 ;
		public static int spRate = 0 ;
		public static int bspRate  = 0 ;
		public static int startTime = 0 ;
		public static int endTime = 0 ;
		
		public static bool isNotTip = true  ;
		
		#endregion
		
		/// <summary>
		/// 是否开启特殊活动 
		/// </summary>
		/// <returns></returns>
		public static bool IsOpenSpecialOffers(){
			// Type 2 is open only strictly between startTime and endTime, type 1 is always open,
			// and any other type is never open.
			if( type == 2){
				return startTime < Communicate.ServerTime && Communicate.ServerTime < endTime ;
			} 
			
			if( type == 1){
				return true ;
			}
			
			return false ;
		}
		
		/// <summary>
		/// 外部获取新功能数据
		/// </summary>
		/// <param name="attrib">
		/// A <see cref="System.String"/>
		/// "sp" 或 "bsp"
		/// </param>
		/// <returns>
		/// A <see cref="System.Int32"/>
		/// </returns>
		public static int GetSpecialOffersRate( string attrib ){
			// Type 0, or a closed window for any type other than 1, gives 20; any attrib other
			// than "sp" reads bspRate.
			if( type == 0){
				return 20 ;
			} else if( type == 1){
				if(attrib == "sp"){
					return spRate ;
				} else {
					return bspRate ;
				}
			} else {
				if( IsOpenSpecialOffers()){
					if(attrib == "sp" ){
						return spRate ;
					} else {
						return bspRate ;
					}
				} else {
					return 20 ;
				}
				
			}
		}
		
		public static void SetEvoInfoData(LPCValue data)
		{
			if (data != null && data.IsMapping)
			{
				Init = true ;

				strOper = data.AsMapping["oper"].AsString; // 操作指令

				string strType = data.AsMapping ["attrib"].AsString; // 灵魂类型
				// fast_mode counts only when the key is present and equals 1.
				bool bFast = (data.AsMapping.ContainsKey("fast_mode") && data.AsMapping ["fast_mode"].AsInt == 1) ? true : false; // 1为才是快速模式
				
				// 记录灵魂值（释放类型）
				if(strType == "sp")
				{
					iEvoNum_SP = data.AsMapping["today_times"].AsInt;
				}
				else if(strType == "bsp")
				{
					iEvoNum_BSP = data.AsMapping["today_times"].AsInt;
				}
				else if(strType == "gsp")
				{
					iEvoNum_GSP = data.AsMapping["today_times"].AsInt;
				}

				// 记录灵魂收获
				LPCValue arrInfo = LPCValueFactory.CreateArray();
				// A non-empty evocation_info array switches to harvest mode and replaces the
				// stored results.
				arrInfo.AsArray = data.AsMapping["evocation_info"].AsArray;

				

				if (arrInfo.AsArray.Count > 0)
				{
					strSelEvoType = strType;
					arrEvoGet = arrInfo;

					fast_mode = bFast;

					bInHarvest = true;

					if (Evocation.instance != null)
					{
						Evocation.instance.ChangeToHarvest();
					}
				}
	
				if (strOper == "menu")
				{
					// A menu request during harvest leaves the harvest view in place.
					if (!bInHarvest && Evocation.instance != null)
					{
						Evocation.instance.ChangeToEvocation();
					}
				}
				else if (strOper == "do_evocation")
				{
					// Results stored above from this same payload are dropped again here, but
					// bInHarvest stays set.
					ClearEvoHarvestData();

					if (Evocation.instance != null)
					{
						Evocation.instance.Oper_do_evocation();
					}
				}
				else if (strOper == "soul_init")
				{
					if (Evocation.instance != null)
					{
						Evocation.instance.Oper_soul_init();
					}
				}
				else if (strOper == "soul_upgrade_money")
				{
					if (Evocation.instance != null)
					{
						Evocation.instance.Oper_soul_upgrade_money();
					}
				}
				else if (strOper == "soul_upgrade_gem")
				{
					if (Evocation.instance != null)
					{
						Evocation.instance.Oper_soul_upgrade_gem();
					}
				}
			}	
		}

		public static void ClearEvoInfoData()
		{
			ClearEvoHarvestData();

			strOper = string.Empty;

			bInHarvest = false;
		}
		private static void ClearEvoHarvestData()
		{
			strSelEvoType = string.Empty;
			arrEvoGet = LPCValueFactory.CreateArray();
		}

		public static bool IsHaveHarvestData()
		{
			bool bRet = false;
			if (arrEvoGet.AsArray.Count > 0)
			{
				bRet = true;
			}
			return bRet;
		}
	}
}
