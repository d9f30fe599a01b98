/*
 * Shows a detail popup for a player, pet or item described by a server LPC mapping.
 * ShowContentDialig checks that the value holds an "einfo" mapping, then either reuses the live
 * singleton or downloads and instantiates the prefab, whose Awake registers it as the singleton.
 * ShowContent picks a layout by which key einfo contains, loads the matching icon asynchronously,
 * and fills the scrolling panel with lines from GetRoleDesc or GetItemDesc. Update resizes that
 * panel each frame from the screen aspect ratio. The add-friend button sends a request after a
 * confirmation dialog.
 */
using UnityEngine;
using Util;
using Logic;
using Logic.LPC;
using Property = Logic.Property;
using Item = Logic.Item;
using System.Collections.Generic;

public class InfoDialog : MonoBehaviour 
{
	public UILabel title;
	public GameObject roleIcon;
	public GameObject itemIcon;
	public UIScrollTextList infoPanel;
	public GameObject userCloseBtn;
	public GameObject normalCloseBtn;
    public GameObject addFriendBtn;

	/// <summary>
	/// Set in Awake; while non-null, ShowContentDialig reuses this instance instead of loading
	/// another.
	/// </summary>
	public static InfoDialog singleton;
	string targetRid;
	string targetName = string.Empty;
	/// <summary>
	/// Panel height read from the prefab in Awake; Update always adds to this base, so the extra
	/// height does not build up frame after frame.
	/// </summary>
	float textHeight;
	
	public static void ShowContentDialig(LPCValue v)
	{
		// Each check guards the next lookup, so a missing, non-mapping or null "einfo" shows a
		// message and opens nothing.
		if( null == v || !v.IsMapping || !v.AsMapping.ContainsKey("einfo") || null == v.AsMapping["einfo"] || !v.AsMapping["einfo"].IsMapping )
		{
			MessageM.ShowMessage(L.INFO_DIALOG_2);
			return;
		}
		if( null == singleton )
		{
			ResourceCtr.DownLoad("prefabs/InfoDialog/InfoDialog", delegate(UnityEngine.Object ob) 
			{
				// The parent is looked up by path inside the callback; if it or the loaded object
				// is missing, nothing is shown.
				GameObject parent = GameObject.Find ("/新界面");
				if( null == ob || null == parent )
					return;
				GameObject go = GameObjectLoader.InstantiateLayer(ob as GameObject, parent.transform);
				InfoDialog dialog = go.GetComponent<InfoDialog>();
				if( dialog != null )
				{
					dialog.ShowContent( v );
				}
			},delegate(UnityEngine.Object _object) 
			{
				// Download failure only shows a message.
				MessageM.ShowMessage(L.INFO_DIALOG_1);
			},ResourceCtr.PRIORITY.HIGHT);
		}
		else 
		{
			singleton.ShowContent( v );
		}
	}

	void Update()
	{
		Scheduler.Call(delegate
		{
			float ratio = (float)Screen.width / (float)Screen.height;
			// At an aspect ratio of 1.5 or wider the prefab height is used. Narrower screens add
			// 960/ratio - 640; for example, 4:3 (1.333) adds 80.
			if( ratio >= 1.5f )
			{
				infoPanel.maxHeight = textHeight;
			}
			else
			{
				int extAlign = (int)Mathf.Max(0, 960.0f/ratio - 640);
				infoPanel.maxHeight = textHeight + extAlign;
			}
			// For example, maxHeight 400 and lineHeight 20 give 20 lines; a height of 0 or less
			// raises the line limit to 100000.
			infoPanel.maxLines = infoPanel.maxHeight > 0 ? Mathf.FloorToInt(infoPanel.maxHeight / infoPanel.lineHeight) : 100000;
			infoPanel.UpdateText();
		});
	}

	void Awake()
	{
		InfoDialog.singleton = this;
		
		userCloseBtn.GetComponentInChildren<UILabel>().text = L.DIALOG_6;
		normalCloseBtn.GetComponentInChildren<UILabel>().text = L.DIALOG_6;

        addFriendBtn.GetComponentInChildren<UILabel>().text = L.AddFriendText;
		
		// Captured before the first Update overwrites maxHeight, so it stays the base for every
		// resize.
		textHeight = infoPanel.maxHeight;
		
		userCloseBtn.GetComponent<CButton>().ClickHandler += delegate(GameObject sender) {
			Destroy(gameObject);
		};
		
		normalCloseBtn.GetComponent<CButton>().ClickHandler += delegate(GameObject sender) {
			Destroy(gameObject);
		};

        addFriendBtn.GetComponent<CButton>().ClickHandler += delegate(GameObject sender) {
            // Does nothing without a target rid, or while the button is grayed (already a friend,
            // self, or a request already sent).
            if (string.IsNullOrEmpty(targetRid)) return;
            if (GrayCtr.IsGray(addFriendBtn)) return;
            // The name is wrapped in an NGUI color tag pair passed in as format arguments.
            MenuFactory.ShowBoolDialog(string.Format(L.INFO_DIALOG_16, "[e4751b]", targetName, "[-]"), string.Empty, delegate(GameObject dialog) {
                // Graying before sending blocks a second request until ShowContent sets the button
                // state again.
                GrayCtr.StartGray(addFriendBtn);
                Operation.CmdFriendSendRequest.Do(targetRid);
            });
        };
    }
	
	public void ShowContent(LPCValue v)
	{
		LPCValue einfo = v.AsMapping["einfo"];
		
		if( null == einfo || !einfo.IsMapping )
		{
			MessageM.ShowMessage(L.INFO_DIALOG_2);
			Destroy(gameObject);
			return;
		}
		if( einfo.AsMapping.ContainsKey( "rid" ) )
		{
			targetRid = einfo.AsMapping["rid"].AsString;
		}
		
		// Keys are tested in order: is_user, then is_pet, then class_id. A pet mapping, which also
		// carries class_id, therefore gets the pet layout.
		if( einfo.AsMapping.ContainsKey( "is_user" ))
		{
			title.text = L.INFO_DIALOG_3;
			
			itemIcon.SetActive(false);
			roleIcon.SetActive(true);
			normalCloseBtn.SetActive(false);
			userCloseBtn.SetActive(true);
            addFriendBtn.SetActive(true);
            targetName = einfo.AsMapping["name"].AsString;
            // Adding is disabled for existing friends and for the local player's own card.
            if (FriendM.IsMyFriend(targetRid) || targetRid == ME.user.GetRid())
            {
                GrayCtr.StartGray(addFriendBtn);
            }
            else
            {
                GrayCtr.StopGray(addFriendBtn);
            }
            string rawIconPath;
            // A positive portrait_id takes precedence over the style-based small icon.
            if (einfo.AsMapping["portrait_id"] != null && einfo.AsMapping["portrait_id"].AsInt > 0)
            {
                rawIconPath = TextureLoader.GetPlayerPortraitIcon(einfo.AsMapping["portrait_id"].AsInt);
            }
            else
            {
                rawIconPath = TextureLoader.GetPlayerSmallIcon(einfo.AsMapping["style"].AsInt);
            }
			
			ResourceCtr.DownLoad(rawIconPath, delegate(UnityEngine.Object ob) 
			{
                // The download completes later, so the callback returns if the icon has been
                // destroyed or hidden by another layout in the meantime.
                if (roleIcon == null || !roleIcon.gameObject.activeInHierarchy)
                    return;
				UITexture tex = roleIcon.GetComponentInChildren<UITexture>();
				tex.mainTexture = ob as Texture;
			});
			infoPanel.UpdateText(GetRoleDesc(einfo));
			
		}
		else if( einfo.AsMapping.ContainsKey( "is_pet" ) )	//处理宠物
		{
			title.text = L.INFO_DIALOG_4;
			itemIcon.SetActive(false);
			roleIcon.SetActive(true);
			normalCloseBtn.SetActive(true);
			userCloseBtn.SetActive(false);
            addFriendBtn.SetActive(false);
			
            ResourceCtr.DownLoad(TextureLoader.GetMonsterIconbyClassId(einfo.AsMapping["class_id"].AsInt), delegate(UnityEngine.Object ob)
            {
                if (roleIcon == null || !roleIcon.gameObject.activeInHierarchy)
                    return;
                UITexture tex = roleIcon.GetComponentInChildren<UITexture>();
                tex.mainTexture = ob as Texture;
            });

			infoPanel.UpdateText(GetRoleDesc(einfo));
		}
		else if( einfo.AsMapping.ContainsKey( "class_id" ) )	//处理物品
		{
			title.text = L.INFO_DIALOG_5;
			itemIcon.SetActive(true);
			roleIcon.SetActive(false);
			normalCloseBtn.SetActive(true);
			userCloseBtn.SetActive(false);
            addFriendBtn.SetActive(false);

			int cid = einfo.AsMapping["class_id"].AsInt;

			// The color comes from einfo when sent, otherwise from the item's base data with 0 as
			// the default.
			int color = 0;
			if( einfo.AsMapping.ContainsKey("color") )
			{
				color = einfo.AsMapping["color"].AsInt;
			}
			else
			{
				Dbase dbase = PropertyM.QueryItemBase( einfo.AsMapping["class_id"].AsInt );
				color = dbase.Query( "color", 0 );
			}

			UISprite icon = itemIcon.GetComponentInChildren<UISprite>();
			// Each of the four listed codes selects a frame sprite; any other value, including the
			// default 0, hides the frame.
			switch(color)
			{
			case 194:
				icon.gameObject.SetActive(true);
				icon.spriteName = "图标（蓝）";
				break;
			case 197:
				icon.gameObject.SetActive(true);
				icon.spriteName = "图标（暗金）";
				break;
			case 195:
				icon.gameObject.SetActive(true);
				icon.spriteName = "图标（黄）";
				break;
			case 196:
				icon.gameObject.SetActive(true);
				icon.spriteName = "图标（绿）";
				break;
			default:
				icon.gameObject.SetActive(false);
				break;
			}

			// This class id shows a skill icon instead of the item's own icon.
			if( cid == 54507 )
			{
				string attribName = string.Empty;
				string rawIconPath = string.Empty;
				
				int skillId = -1;
				// The skill id comes from einfo when present, otherwise from the item base, with
				// -1 meaning none.
				if( einfo.AsMapping.ContainsKey( "skill_id" ) )
				{
					skillId = einfo.AsMapping["skill_id"].AsInt;
				}
				else
				{
					Dbase dbase = PropertyM.QueryItemBase( einfo.AsMapping["class_id"].AsInt );
					skillId = dbase.Query( "skill_id", -1 );
				}
				
				if( skillId != -1 ){
					// A skill description config row supplies the icon id. Without one, the first
					// entry of the skill's attrib array is mapped through BaggageItem.attribName
					// to an item icon.
					IRow skillInfo = GameConfig_moor_skill_desc.FindByKey(skillId);
					if (skillInfo != null)
					{
						int iconId = skillInfo.Query<int>("icon");
						rawIconPath = TextureLoader.GetSkillIconTexture(iconId);
					}
					else
					{
		                Dbase skillDbase = SkillM.GetSkillInfo(skillId);
						if (skillDbase.Query("attrib") != null && skillDbase.Query("attrib").AsArray.Count > 0)
						{
			                attribName = BaggageItem.attribName[ skillDbase.Query("attrib").AsArray[0].AsString ].ToString();
			                rawIconPath = TextureLoader.GetItemIconTexture (attribName);
			            }
					}
				}
				ResourceCtr.DownLoad(rawIconPath, delegate(UnityEngine.Object ob) 
				{
	                if (itemIcon == null || !itemIcon.gameObject.activeInHierarchy)
	                    return;
					UITexture tex = itemIcon.GetComponentInChildren<UITexture>();
					tex.mainTexture = ob as Texture;
				});
			}
			else
			{
				ResourceCtr.DownLoad(TextureLoader.GetItemIconTexture(cid), delegate(UnityEngine.Object ob) 
				{
	                if (itemIcon == null || !itemIcon.gameObject.activeInHierarchy)
	                    return;
					UITexture tex = itemIcon.GetComponentInChildren<UITexture>();
					tex.mainTexture = ob as Texture;
				});
			}
			
			infoPanel.UpdateText(GetItemDesc(einfo));
		}
		else
		{
			MessageM.ShowMessage(L.INFO_DIALOG_2);
			Destroy(gameObject);
		}
	}
	
	List<string> GetItemDesc( LPCValue v )
	{
		// The raw mapping is converted to a Dbase and wrapped as an Item, so the shared
		// description builder can format it for the local player.
		Property ob = new Item( PropertyM.ConvertDbase( v.AsMapping ) );
		List<string> desc = PropertyDescM.GetDesc( ob, ME.GetRid() );
		return desc;
	}
	
	List<string> GetRoleDesc( LPCValue v )
	{
		List<string> roleDesc = new List<string>();
		
		string temp = string.Empty;

        bool isUser = v.AsMapping.ContainsKey("is_user");
		
		string color = string.Empty;
		if( !isUser )
		{
			// Only pets use the color value, which tints their name line.
			color = ColorLPC.GetNGUIColor( v.AsMapping["color"].AsInt );
		}

        if (isUser)
        {
            // Users get their name and style description; pets get the class base name in their
            // color.
            roleDesc.Add(string.Format("[e4751b]" + L.INFO_DIALOG_6, v.AsMapping["name"].AsString, PlayerStyle.DescCN(v.AsMapping["style"].AsInt)));
        }
        else
        {
            roleDesc.Add(color + PropertyM.BasicQuery(v.AsMapping["class_id"].AsInt, "name").AsString + "[-]");
        }
        roleDesc.Add(string.Format(L.INFO_DIALOG_7, v.AsMapping["level"].AsInt));
        if (isUser)
        {
            roleDesc.Add(string.Format(L.INFO_DIALOG_8, v.AsMapping["rep_level"].AsInt));
        }
		//门派信息
		if( v.AsMapping.ContainsKey("lineage") && v.AsMapping["lineage"].IsArray && v.AsMapping["lineage"].AsArray.Count > 0 )
		{
			// Lineage ids become names joined by L.INFO_DIALOG_14 (for example, three ids give
			// three names with two separators), inside a color tag closed by [-].
			LPCValue lineage = v.AsMapping["lineage"];
			temp =  "[df624d]" + L.INFO_DIALOG_9;
			for( int c = 0; c < lineage.AsArray.Count; c++ )
			{
				if( c > 0 )
				{
					temp += L.INFO_DIALOG_14;
				}
				temp += LineageM.GetLineageName(lineage.AsArray[c].AsInt);
			}
			temp += "[-]";
			roleDesc.Add( temp );
		}
        roleDesc.Add(string.Format(L.INFO_DIALOG_10, v.AsMapping["str"].AsInt, v.AsMapping["int"].AsInt,
                            v.AsMapping["dex"].AsInt, v.AsMapping["vit"].AsInt, v.AsMapping["max_hp"].AsInt));
        // Accuracy, dodge and the three values on the next line are sent in tenths; for example,
        // 125 shows as 12.5.
        roleDesc.Add(string.Format(L.INFO_DIALOG_11, v.AsMapping["damage"].AsInt, v.AsMapping["defense"].AsInt, v.AsMapping["magic_defense"].AsInt, v.AsMapping["speed"].AsInt,
                            v.AsMapping["accuracy"].AsInt / 10.0F, v.AsMapping["dodge"].AsInt / 10.0F));
        roleDesc.Add(string.Format(L.INFO_DIALOG_12, v.AsMapping["deadly_attack"].AsInt / 10.0F, v.AsMapping["puncture_damage"].AsInt / 10.0F, v.AsMapping["penetrate_damage"].AsInt / 10.0F));

		//技能信息
		if( v.AsMapping.ContainsKey("skills") && v.AsMapping["skills"].IsMapping && v.AsMapping["skills"].AsMapping.Count > 0 )
		{
			LPCValue skills = v.AsMapping["skills"];
			temp = L.INFO_DIALOG_13;
			// Skill ids are sorted ascending, so the list order does not depend on the mapping's
			// iteration order.
			List<int> keys = new List<int>();
			foreach( int key in skills.AsMapping.Keys )
			{
				keys.Add( key );
			}
			keys.Sort();
			for( int i = 0; i < keys.Count; i++ )
			{
				if( i > 0 )
				{
					temp += L.INFO_DIALOG_14;
				}
				// Each entry is the skill name followed by the level text, found by using the
				// skill's level value as an index into skillLevelDesc.
				temp += string.Format( "{0}（{1}）", SkillM.GetSkillName( keys[i] ), SkillM.skillLevelDesc[skills.AsMapping[keys[i]].AsInt] );
			}
			temp += "[-]";
			roleDesc.Add( temp );
		}
		
		return roleDesc;
    }
}
