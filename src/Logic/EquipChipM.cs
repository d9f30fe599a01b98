/*
 * Looks up equipment-chip config rows and parses their LPC-encoded arg to find what a chip
 * composes into, its compose and decompose amounts, color, name and icon. The chip's type picks
 * the lookup: equip and suit read compose_equip/id from the rare-template or suit-parts table,
 * while book reads arg/id as an equipment class id. Each getter reloads and reparses the chip row
 * on every call. SetChipIcon overlays the chip symbol on an existing icon.
 */
using System;
using UnityEngine;
using Logic;
using Logic.LPC;


///<summary>
/// 装备碎片工具类
/// 
///</summary>
namespace Logic
{
	public class EquipChipM
	{

        /// <summary>
        /// 获取碎片类型
        /// </summary>
        /// <param name="chipID"></param>
        /// <returns></returns>
        public static string GetType(int chipID)
        {
            IRow equip_chips_item = GameConfig_equip_chip.instance.FindByKey("id", chipID);
            return equip_chips_item.Query<string>("type");
        }
		
		/// <summary>
		/// 获取碎片中的装备装备ID
		/// </summary>
		/// <param name="chipID"></param>
		/// <returns></returns>
		public static int GetEquipClassID(int chipID)
		{
			IRow equip_chips_item = GameConfig_equip_chip.instance.FindByKey("id", chipID);
			LPC.LPCValue item_arg = LPC.LPCRestoreString.RestoreFromString(equip_chips_item.Query<string>("arg"));
            // GetType looks the row up again for each branch test; any other type returns 0.
            if (EquipChipM.GetType(chipID) == "equip")
            {
                int equipGameID = item_arg.AsMapping["compose_equip"].AsMapping["id"].AsInt;
                return GameConfig_equip_rare_template.instance.FindByKey("id", equipGameID).Query<int>("class_id");
            }
            else if (EquipChipM.GetType(chipID) == "suit")
            {
                int equipGameID = item_arg.AsMapping["compose_equip"].AsMapping["id"].AsInt;
                return GameConfig_suit_sub_parts.instance.FindByKey("id", equipGameID).Query<int>("class_id");
            }
            else if (EquipChipM.GetType(chipID) == "book")
            {
                int bookClassID = LPC.LPCRestoreString.RestoreFromString(equip_chips_item.Query<string>("arg")).AsMapping["id"].AsInt;
                // For books the equipment row is found by class_id and its class_id returned, so
                // the result equals the arg id when that row exists.
                return GameConfig_equipment.instance.FindByKey("class_id", bookClassID).Query<int>("class_id");
            }

            return 0;
		}
		
		/// <summary>
		/// 获取碎片合成个数
		/// </summary>
		/// <param name="chipID"></param>
		/// <returns></returns>
		public static int GetCmpNeedAmount(int chipID)
		{
            IRow equip_chips_item = GameConfig_equip_chip.instance.FindByKey("id", chipID);
            LPC.LPCValue item_arg = LPC.LPCRestoreString.RestoreFromString(equip_chips_item.Query<string>("arg"));
			// Number of chips needed to compose, read from arg/compose_need_amount.
			return item_arg.AsMapping["compose_need_amount"].AsInt;
		}
		
		/// <summary>
		/// 获取碎片分解个数
		/// </summary>
		/// <param name="chipID"></param>
		/// <returns></returns>
		public static int GetDcmpAmount(int chipID)
		{
            IRow equip_chips_item = GameConfig_equip_chip.instance.FindByKey("id", chipID);
            LPC.LPCValue item_arg = LPC.LPCRestoreString.RestoreFromString(equip_chips_item.Query<string>("arg"));
			return item_arg.AsMapping["decompose_amount"].AsInt;
		}
		
		
		/// <summary>
		/// 获取碎片中的装备装备Color
		/// </summary>
		/// <param name="chipID"></param>
		/// <returns></returns>
		public static string GetColor(int chipID)
		{
            // Converts the numeric color from GetiColor into an NGUI color string.
            return ColorLPC.GetNGUIColor(EquipChipM.GetiColor(chipID));
		}
		/// <summary>
		/// 获取碎片中的装备装备Color
		/// </summary>
		/// <param name="chipID"></param>
		/// <returns></returns>
		public static int GetiColor(int chipID)
		{
            IRow equip_chips_item = GameConfig_equip_chip.instance.FindByKey("id", chipID);
            LPC.LPCValue item_arg = LPC.LPCRestoreString.RestoreFromString(equip_chips_item.Query<string>("arg"));
            // Non-book chips carry the color in compose_equip; books take it from the parsed dbase
            // of their equipment row.
            if(EquipChipM.GetType(chipID) != "book")
            {
			    return item_arg.AsMapping["compose_equip"].AsMapping["color"].AsInt;
               
            }
            else
            {
                LPCValue equip = LPC.LPCRestoreString.RestoreFromString(GameConfig_equipment.instance.FindByKey("class_id", item_arg.AsMapping["id"].AsInt).Query<string>("dbase"));
                return equip.AsMapping["color"].AsInt;
            }
		}
		
		/// <summary>
		/// 获取碎片中的装备装备Name
		/// </summary>
		/// <param name="chipID"></param>
		/// <returns></returns>
		public static string GetCmpName(int chipID)
		{
			IRow equip_chips_item = GameConfig_equip_chip.instance.FindByKey("id", chipID);
			LPC.LPCValue item_arg = LPC.LPCRestoreString.RestoreFromString(equip_chips_item.Query<string>("arg"));
            if (EquipChipM.GetType(chipID) == "equip")
            {
                int equipGameID = item_arg.AsMapping["compose_equip"].AsMapping["id"].AsInt;
                return GameConfig_equip_rare_template.instance.FindByKey("id",equipGameID).Query<string>("name");
            }
            else if (EquipChipM.GetType(chipID) == "suit")
            {
                int equipGameID = item_arg.AsMapping["compose_equip"].AsMapping["id"].AsInt;
                return GameConfig_suit_sub_parts.instance.FindByKey("id", equipGameID).Query<string>("name");
            }
            else if (EquipChipM.GetType(chipID) == "book")
            {
                int bookClassID = LPC.LPCRestoreString.RestoreFromString(equip_chips_item.Query<string>("arg")).AsMapping["id"].AsInt;
                return GameConfig_equipment.instance.FindByKey("class_id", bookClassID).Query<string>("name");
            }

            // Types other than equip, suit and book yield an empty name.
            return string.Empty;
		}

		/// <summary>
		/// 获取碎片Name
		/// </summary>
		/// <param name="chipID"></param>
		/// <returns></returns>
		public static string GetName(int chipID)
		{
            IRow equip_chips_item = GameConfig_equip_chip.instance.FindByKey("id", chipID);
            return equip_chips_item.Query<string>("name");
		}
		
		/// <summary>
		/// 获取碎片中的装备装备Icon
		/// </summary>
		/// <param name="chipID"></param>
		/// <returns></returns>
		public static string GetIconID(int chipID)
		{
			int equipID = GetEquipClassID(chipID);
			// Resolves the composed item's class id, then returns that equipment row's icon number
			// as a string.
			return GameConfig_equipment.instance.FindByKey("class_id", equipID).Query<int>("icon").ToString();
		}
		
		public static void SetChipIcon(GameObject iconOb)
		{
			// The texture loads asynchronously; the callback creates a sibling named chip under
			// the icon's parent with the same scale.
			ResourceCtr.DownLoad (TextureLoader.GetItemIconTexture ("equip_chip"), (UnityEngine.Object texture)=>{
				GameObject tmpOb = new GameObject("chip");
				UITexture symbolTexture = tmpOb.AddComponent<UITexture> ();
				tmpOb.transform.parent = iconOb.transform.parent;
				symbolTexture.mainTexture = texture as Texture;
				tmpOb.transform.localScale = iconOb.transform.localScale;
				// The overlay is drawn one depth above the icon with the same shader and placed 1
				// unit lower on z, so it renders on top.
				symbolTexture.depth = iconOb.GetComponent<UITexture>().depth + 1;
				symbolTexture.shader = iconOb.GetComponent<UITexture>().shader;
				Vector3 v3 = new Vector3(iconOb.transform.localPosition.x,iconOb.transform.localPosition.y,iconOb.transform.localPosition.z-1);
				tmpOb.transform.localPosition = v3;
			});
		}
	}
}
