/*
 * Fills one reward slot from a single bonus mapping: bonus_type chooses between the item frame and
 * the pet frame and decides which icon is requested, and the color field picks a frame sprite.
 * Each icon is requested through ResourceCtr.DownLoad, whose callback assigns icon.mainTexture.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using Logic;
using Logic.LPC;

public class RewardItem : MonoBehaviour
{
	public UITexture icon;
	public GameObject itemFrame;
	public GameObject petFrame;
	public UILabel info;
	static Dictionary<string,int> bwl;
	public void SetItem( LPCValue bonus )
	{
		// A non-mapping or empty bonus leaves the slot untouched, frames included.
		if( !bonus.IsMapping || bonus.AsMapping.Count == 0 )
			return ;
		string bonusType = bonus.AsMapping["bonus_type"].AsString;
		if( bonusType == "item" ||bonusType == "darkgolden"||bonusType == "suit" ||bonusType == "pet_equip"||bonusType == "normal"||bonusType == "devil")
		{
			itemFrame.SetActive(true);
			// darkgolden derives the class id from id, suit uses id and step when step exists, and
			// every other type here reads class_id directly.
			int classid = 0;
			if(bonusType == "darkgolden")
				classid = ActivityM.GetDarkEquipClassID(bonus.AsMapping["id"].AsInt);
			else if(bonusType == "suit" && bonus.AsMapping["step"] != null)
				classid = ActivityM.GetSuitEquipClassID(bonus.AsMapping["id"].AsInt,bonus.AsMapping["step"].AsInt);
			else
				classid = bonus.AsMapping["class_id"].AsInt;
			// Two class ids take their icon from extra fields instead of the class, skill_id for
			// the first and ex_skill_id for the second; when that field is missing, no icon is
			// requested.
			if(classid == 54507)
			{
				int skill_id = -1;
				string icon_name = string.Empty;
				if(bonus.AsMapping["skill_id"] != null)
				{
					skill_id = bonus.AsMapping["skill_id"].AsInt;
				}
				if(skill_id != -1)
				{
					icon_name = SkillM.GetSkillBookIcon(skill_id);
					ResourceCtr.DownLoad( TextureLoader.GetItemIconTexture(icon_name), delegate(UnityEngine.Object texture) {
						// The callback sets the texture only while icon is still non-null, for
						// example if the slot was destroyed before the load finished.
						if( icon != null )
							icon.mainTexture = texture as Texture;
					}, ResourceCtr.PRIORITY.NORMAL);
				}
			}
			else if(classid == 54508)
			{
				int exSkillId = -1;
				string iconName = string.Empty;
				if(bonus.AsMapping["ex_skill_id"] != null)
				{
					exSkillId = bonus.AsMapping["ex_skill_id"].AsInt;
				}
				if(exSkillId != -1)
				{
					iconName = SkillM.GetExSkillIcon(exSkillId).ToString();
					ResourceCtr.DownLoad( TextureLoader.GetItemIconTexture(iconName), delegate(UnityEngine.Object texture) {
						if( icon != null )
							icon.mainTexture = texture as Texture;
					}, ResourceCtr.PRIORITY.NORMAL);
				}
			}
			else
			{
				ResourceCtr.DownLoad( TextureLoader.GetItemIconTexture(classid), delegate(UnityEngine.Object texture) {
					if( icon != null )
						icon.mainTexture = texture as Texture;
				}, ResourceCtr.PRIORITY.NORMAL);
			}
		}else if(bonusType == "ac_ins_chip")
		{
			itemFrame.SetActive(true);
			string ins_chip_icon_name = string.Empty;
			// Every festival type listed resolves to the same icon name; any other type leaves the
			// name empty.
			if(ActivityM.curFestivalType == ActivityM.FestivalType.NationalDay)
				ins_chip_icon_name = "national_chip";
			if(ActivityM.curFestivalType == ActivityM.FestivalType.LabourDay)
				ins_chip_icon_name = "national_chip";
			else if(ActivityM.curFestivalType == ActivityM.FestivalType.SpringDay)
				ins_chip_icon_name = "national_chip";
			else if(ActivityM.curFestivalType == ActivityM.FestivalType.ChristmasDay)
				ins_chip_icon_name = "national_chip";
			else if(ActivityM.curFestivalType == ActivityM.FestivalType.Anniversary)
				ins_chip_icon_name = "national_chip";
			ResourceCtr.DownLoad( TextureLoader.GetItemIconTexture(ins_chip_icon_name), delegate(UnityEngine.Object texture) {
				if( icon != null )
					icon.mainTexture = texture as Texture;
			}, ResourceCtr.PRIORITY.NORMAL);
		}
		else if( bonusType == "pet" )
		{
			// Pet and god entries use petFrame; every other branch uses itemFrame.
			petFrame.SetActive(true);
			int classid = bonus.AsMapping["class_id"].AsInt;
			ResourceCtr.DownLoad( TextureLoader.GetMonsterIconbyClassId(classid), delegate(UnityEngine.Object texture) {
				if( icon != null )
					icon.mainTexture = texture as Texture;
			}, ResourceCtr.PRIORITY.NORMAL);
		}
		else if( bonusType == "god" )
		{
			petFrame.SetActive(true);
			int rank = bonus.AsMapping["rank"].AsInt;
			// God icons use a fixed monster icon path plus MiracleM.GetGodIcon for the rank.
			string strIconName = "Textures/monsterIcon/monstericon_"+MiracleM.GetGodIcon( rank );
			ResourceCtr.DownLoad( strIconName, delegate(UnityEngine.Object texture) {
				if( icon != null )
					icon.mainTexture = texture as Texture;
			}, ResourceCtr.PRIORITY.NORMAL);
		}
		else if( bonusType == "totem" )
		{
			itemFrame.SetActive(true);
			string pos = bonus.AsMapping["pos"].AsString;
			ResourceCtr.DownLoad( TextureLoader.GetItemIconTexture( "totem"+pos ), delegate(UnityEngine.Object texture) {
				if( icon != null )
					icon.mainTexture = texture as Texture;
			},ResourceCtr.PRIORITY.NORMAL);
		} 
		else if( bonusType == "upgrade" )
		{
			itemFrame.SetActive(true);
			ResourceCtr.DownLoad( TextureLoader.GetItemIconTexture( "upgrade" ), delegate(UnityEngine.Object texture) {
				if( icon != null )
					icon.mainTexture = texture as Texture;
			},ResourceCtr.PRIORITY.NORMAL);
		}
		else if( bonusType == "enchase" ) {
			itemFrame.SetActive(true);
			// Enchase icons are looked up by RewardM.GetIconName with a key of type and id, such
			// as enchase_12.
			string iconname  = TextureLoader.GetItemIconTexture( RewardM.GetIconName( bonusType + "_" + bonus.AsMapping["id"].AsInt ) );
			ResourceCtr.DownLoad( iconname, delegate( UnityEngine.Object texture ) {
				if( icon != null )
					icon.mainTexture = texture as Texture;
			}, ResourceCtr.PRIORITY.NORMAL );
		} else if (bonusType == "equip_chip_id") {
			itemFrame.SetActive(true);
			ResourceCtr.DownLoad( TextureLoader.GetItemIconTexture( EquipChipM.GetIconID(bonus.AsMapping["id"].AsInt) ),
			                     delegate( UnityEngine.Object texture ) {
				icon.mainTexture = texture as Texture;
			});
			// SetChipIcon is applied to the icon object right after the download is requested.
			EquipChipM.SetChipIcon(icon.gameObject);
		} else if (bonusType == "qualifying_win_point") {
			itemFrame.SetActive(true);
			ResourceCtr.DownLoad( TextureLoader.GetItemIconTexture( "upgrade" ), delegate(UnityEngine.Object texture) {
				if( icon != null )
					icon.mainTexture = texture as Texture;
			},ResourceCtr.PRIORITY.NORMAL);
		}
		else
		{
			itemFrame.SetActive(true);
			// Any other type takes its icon name from RewardM.GetIconName(bonusType).
			string icon_name = RewardM.GetIconName( bonusType );
			ResourceCtr.DownLoad( TextureLoader.GetItemIconTexture(icon_name), delegate(UnityEngine.Object texture) {
				if( icon != null )
					icon.mainTexture = texture as Texture;
			}, ResourceCtr.PRIORITY.NORMAL);
			
		}
		// The Color sprite is searched for under itemFrame, for pet and god entries as well;
		// without a color field the tag is [d9d9d9].
		UISprite sp = U3DUtil.FindChildDeep(itemFrame,"Color").GetComponent<UISprite>();
		LPCValue color = bonus.AsMapping["color"];
		string color_str = "[d9d9d9]";
		if( color != null )
			color_str = ColorLPC.GetNGUIColor( color.AsInt );
		// Each of the six listed tags shows the Color sprite with its own sprite name; any other
		// tag, including the default, hides it.
		switch( color_str )
		{
		case "[46bfb8]":
			sp.gameObject.SetActive(true);
			sp.spriteName = "图标（蓝）";
			break;
		case "[e4751b]":
			sp.gameObject.SetActive(true);
			sp.spriteName = "图标（暗金）";
			break;
		case "[ffc75a]":
			sp.gameObject.SetActive(true);
			sp.spriteName = "图标（黄）";
			break;
		case "[b6ff83]":
			sp.gameObject.SetActive(true);
			sp.spriteName = "图标（绿）";
			break;
		case "[d64fb1]":
			sp.gameObject.SetActive(true);
			sp.spriteName = "图标（粉）";
			break;
		case "[7756d8]":
			sp.gameObject.SetActive(true);
			sp.spriteName = "图标（紫）";
			break;
		default:
			sp.gameObject.SetActive(false);
			break;
		}
		
	}
}
