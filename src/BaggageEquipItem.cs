/*
 * Shows one equipped item in an equipment slot, and turns a bag item dropped on the slot into an
 * equip command. The item shown comes from rid. While RankAttributeUI.singleton exists, it comes
 * instead from the raw mapping that Redraw(LPCValue) stores in equip. DropItem checks the target
 * position against the item's equip type and against whose gear is shown (BaggageUI.player), sends
 * CmdEquip, then unloads the item from the local user. Redraw reads dragItem, so it depends on the
 * setup passed to Scheduler.Call in Awake having run.
 */
using UnityEngine;

public class BaggageEquipItem : MonoBehaviour
{
	public UITexture iconOb;
	public GameObject lockOb;
	public UISprite colorOb;
	public GameObject selectOb;
	public GameObject frameOb;
	public UISprite remouldIcon;
	public UILabel remouldProgress;
	/// <summary>
	/// Raw item data stored by Redraw(LPCValue); Redraw only builds an item from it while
	/// RankAttributeUI.singleton exists.
	/// </summary>
	public Logic.LPC.LPCValue equip;
	
	/// <summary>
	/// Icon texture captured in Awake and put back whenever the slot shows nothing.
	/// </summary>
	private Texture defaultIcon;
	private UIDragItem dragItem;
	
	private string _rid;
	private bool _selected;
	private bool _lock;
	
	private void Awake()
	{
		Scheduler.Call(() =>
		{
			// 为控件加上拖放功能
			dragItem = gameObject.AddComponent<UIDragItem>();
			dragItem.icon = iconOb;
			dragItem.canDrag = false;
			dragItem.dropItemEvent += DropItem;
            if (iconOb != null)
            {
                defaultIcon = iconOb.mainTexture;
            }
		});
	}
 	
	/// <summary>
	/// Only BaggageItem sources whose object is equipment are accepted, and a locked slot ignores
	/// every drop.
	/// </summary>
	private void DropItem(GameObject item, GameObject sender)
	{
		if (Lock)
			return;
		
		BaggageItem i = item.GetComponent<BaggageItem>();
		
		if (i == null)
			return;
		
		Logic.Property acton = Logic.Rid.FindObjectByRid(i.rid);
		if (acton == null || !Logic.PropertyM.IsEquipment(acton))
			return;
		
		// pos is the position the equip logic picks for this item and player; it is sent when
		// posTo ends up empty.
		string pos = Logic.EquipM.SelectEquipPos(acton.Query<int>("equip_type"), BaggageUI.player);
		
		string posTo = null;
		int equipType = acton.Query<int>( "equip_type" );
		string equipTypeName = Logic.EquipM.GetStringEquipTypeName( equipType );
		// The local player's slots are named by type, so the name goes through type2pos and must
		// equal pos; any other target's slots are named by their position string.
		if (BaggageUI.player == Logic.ME.GetRid())
		{
			// Dropping on the slot named 模型 leaves posTo null, so pos is sent.
			if (gameObject.name != "模型")
			{
				posTo = BaggageEquipContainer.type2pos[gameObject.name].ToString();
				
				if (pos != posTo)
				{
					App.alart.Show(L.BaggageEquipItem_1);
					return;
				}
			}
			else
			{
				posTo = null;
			}
		}
		else
		{
			posTo = gameObject.name;
			if (posTo != "模型")
			{
				// BOOK items go only to 0-0-12 and DEVIL_ITEM items only to 0-0-15; the next
				// branch rejects them on any other slot.
				if((equipTypeName == "BOOK" && posTo == "0-0-12")
					|| (equipTypeName == "DEVIL_ITEM" && posTo == "0-0-15"))
				{
					string[] bindInfo = Logic.EquipM.GetBindInfo(equipType);
					if (bindInfo.Length > 0)
					{
						pos = bindInfo[0];
					}
				}
				else if ((equipTypeName == "BOOK" && posTo != "0-0-12")
					|| (equipTypeName == "DEVIL_ITEM" && posTo != "0-0-15"))
				{
					App.alart.Show(L.BaggageEquipItem_2);
					return;
				}
				else if (equipTypeName == "GEM")
				{
					App.alart.Show(L.BaggageEquipItem_4);
					return;	
				}
				else
				{
					// Other types need the slot's index in petEquipPos to be below the count from
					// CALC_PET_EQUIP_POS_NUM: with a count of 3, index 2 passes and index 3 is
					// refused; a name missing from the list keeps -1 and passes.
					int equipPosType = -1;
					
					Logic.Property target = Logic.Rid.FindObjectByRid(BaggageUI.player);
					int posNum = ScriptM.Formula<int>("CALC_PET_EQUIP_POS_NUM",new object[] {target});
					for (int ii = 0; ii < Logic.EquipM.petEquipPos.Length; ii++)
					{
						if (posTo == Logic.EquipM.petEquipPos[ii])
						{
							equipPosType = ii;
							break;
						}
					}
	
	                if (equipPosType >= posNum)
					{
						App.alart.Show(L.BaggageEquipItem_3);
						return;
					}
				}
			}
			else
			{
				
				// On 模型 the position comes from the item: the first bind entry for BOOK or GEM,
				// otherwise GetPetEquipPos for its type and the player.
				if (equipTypeName == "BOOK" || 
				    equipTypeName == "GEM")
				{
					string[] bindInfo = Logic.EquipM.GetBindInfo(equipType);
					if (bindInfo.Length > 0)
					{
						posTo = bindInfo[0];
					}
				}
				else
				{
					posTo = Logic.EquipM.GetPetEquipPos(equipType, BaggageUI.player);
				}
			}
		}

        // An empty posTo, as after an own-player drop on 模型, falls back to pos.
        if (string.IsNullOrEmpty(posTo))
        {
            Logic.Operation.CmdEquip.Go(i.rid, BaggageUI.player, pos);
        }
        else
        {
            Logic.Operation.CmdEquip.Go(i.rid, BaggageUI.player, posTo);
        }

        Logic.ME.user.UnloadProperty(acton);
        SoundPlay.Play("ef_btn_015");

        // 新手流程记录: 装备
        NewBie.RecordNewbieOp("BaggageEquip", "Equip");
    }

	public string rid
	{
		get { return _rid; }
		// The same value does nothing. In the ranking view the value is kept as given, with no
		// lookup and no redraw, since Redraw(LPCValue) repaints afterwards; elsewhere an rid with
		// no known object becomes null and the slot redraws.
		set
		{
			if (_rid == value)
			{
				return;
			}
			
			if (RankAttributeUI.singleton != null)
			{
				_rid = value;
			}
			else
			{
				if (value != null && Logic.Rid.FindObjectByRid(value) == null)
				{
					_rid = null;
				}
				else
				{
					_rid = value;
				}
				
				Redraw ();
			}
		}
	}
	
	public bool selected
	{
		get { return _selected; }
		set
		{
			if (_selected == value)
				return;
			_selected = value;
			selectOb.SetActive(selected);
		}
	}
	
	public bool Lock
	{
		get { return _lock; }
		// Always redraws, even when the value is unchanged.
		set
		{
			_lock = value;
			Redraw ();
		}
	}

	public void Redraw()
	{
		selectOb.SetActive(selected);
		
		// A locked slot hides all content, cannot be dragged and has its click effect off.
		if(_lock)
		{
			lockOb.SetActive(true);
			iconOb.gameObject.SetActive(false);
			colorOb.gameObject.SetActive(false);
			frameOb.SetActive(false);
			remouldIcon.gameObject.SetActive(false);
			remouldProgress.gameObject.SetActive(false);
			GetComponent<ButtonClickEffect>().enabled = false;
			dragItem.canDrag = false;
			return;
		}
		
		lockOb.SetActive(false);
		iconOb.gameObject.SetActive(true);
		frameOb.SetActive(true);
		colorOb.gameObject.SetActive(true);
		
		// 排序界面情况下获得的是属性值,排序之外可能获得Object
		Logic.Property ac = null;
		// In the ranking view the item is built from the stored mapping rather than looked up, yet
		// rid must still be non-empty for it to show.
		if(RankAttributeUI.singleton != null && equip != null)
		{
			ac = new Logic.Item(Logic.PropertyM.ConvertDbase(equip.AsMapping));
		}
		else if (!string.IsNullOrEmpty(rid))
		{
			ac = Logic.Rid.FindObjectByRid(rid);
		}

		if( string.IsNullOrEmpty(rid) || ac == null)
		{
			colorOb.gameObject.SetActive(false);
			iconOb.mainTexture = defaultIcon;
			dragItem.canDrag = false;
			GetComponent<ButtonClickEffect>().enabled = false;
			remouldIcon.gameObject.SetActive(false);
			remouldProgress.gameObject.SetActive(false);
			return;
		}
		
		dragItem.canDrag = true;
		// The download callback may run after rid has changed; comparing with this copy keeps an
		// old texture off a newer item.
		string temp = rid;
		int classId = 0;
		// The class ID comes from the first source that has it: GetClassID when above 0, then the
		// class_id attribute, then class_id inside dbase; with none it stays 0.
		if ( ac.GetClassID() > 0 )
		{
			classId = ac.GetClassID();
		}
		else if ( ac.Query( "class_id" ) != null )
		{
			classId = ac.QueryAttrib( "class_id" );
		}
		else if ( ac.Query( "dbase" ) != null && ac.Query( "dbase" ).AsMapping["class_id"] != null  )
		{
			classId = ac.Query( "dbase" ).AsMapping["class_id"].AsInt;
		}
		string path = TextureLoader.GetItemIconTexture( classId );
		ResourceCtr.DownLoad(path, (texture) =>
		{
			if(iconOb != null && rid == temp)
			{
				iconOb.mainTexture = texture as Texture;
			}
        });

		// Each listed color code selects a frame sprite, with two codes sharing one; any other
		// code hides the frame.
		switch (ac.Query<int>("color"))
        {
            case 194:
               colorOb.spriteName = "图标（蓝）";
                break;
            case 197:
               colorOb.spriteName = "图标（暗金）";
                break;
            case 195:
            case 206:
               colorOb.spriteName = "图标（黄）";
                break;
            case 196:
               colorOb.spriteName = "图标（绿）";
                break;
            case 201:
                colorOb.spriteName = "图标（紫）";
                break;
            default:
                colorOb.gameObject.SetActive(false);
                break;
        }
        GetComponent<ButtonClickEffect>().enabled = true;
		
		// For items that are neither book nor gem equipment, the badge shows valid enchantments
		// plus enchase entries: 2 and 1 show 3, and a total of 0 hides it.
		if(!Logic.PropertyM.IsBookEquip(ac) && !Logic.PropertyM.IsGemEquip(ac))
		{
			bool isValid = false;
			
			int validCount = 0;
			if (ac.Query("enchant_cost") != null && ac.Query("enchant_cost").IsArray)
			{
				validCount += Logic.BlackSmithUIM.GetValidEnchantCount(ac.Query("enchant_cost").AsArray);
			}
			if (ac.Query("enchase_cost") != null && ac.Query("enchase_cost").IsArray)
			{ 
    			validCount += ac.Query("enchase_cost").AsArray.Count;
			}
			if (validCount > 0)
			{
				isValid = true;
			}
			
			if(isValid)
			{
                remouldIcon.gameObject.SetActive(true);
                remouldProgress.gameObject.SetActive(true);
				remouldProgress.text = validCount.ToString();
			}
			else
			{
                remouldIcon.gameObject.SetActive(false);
                remouldProgress.gameObject.SetActive(false); 
			}
		}
	}
	
	/// <summary>
	/// Reads rid from the mapping's top level, or else from its dbase mapping, stores the mapping
	/// in equip and repaints; null clears rid and leaves equip as it was.
	/// </summary>
	public void Redraw(Logic.LPC.LPCValue equipment)
	{
		if(equipment == null)
		{
			rid = null;
		}
		else
		{
			if(equipment.AsMapping["rid"] != null)
			{
				rid = equipment.AsMapping["rid"].AsString;
			}
			else if(equipment.AsMapping["dbase"] != null
			    && equipment.AsMapping["dbase"].IsMapping
			    && equipment.AsMapping["dbase"].AsMapping["rid"] != null)
			{
				rid = equipment.AsMapping["dbase"].AsMapping["rid"].AsString;
			}
			equip = equipment;
		}
			
		// Runs even when the rid setter returned early or skipped its own redraw, so the slot
		// always repaints.
		Redraw ();
	}
}
