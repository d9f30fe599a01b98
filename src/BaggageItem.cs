/*
 * Shows one bag item by rid: its icon, stack count, quality frame, level or grade label, remould
 * count and new-item marker. Setting rid moves a trigger on the object's amount field from the old
 * object to the new one, keyed by this GameObject's instance ID, so amount changes reach
 * UpdateItem; OnDestroy removes the last registration. A BaggageEquipItem dropped here becomes an
 * unequip command into a free bag position. Scroll events go to the enclosing UIDraggablePanel, so
 * the list scrolls while the pointer is over an item.
 */
using UnityEngine;
using System.Collections.Generic;

public class BaggageItem : MonoBehaviour
{
    /// <summary>
    /// icon
    /// </summary>
	public UITexture iconOb;
    /// <summary>
    /// 堆叠
    /// </summary>
	public UILabel amountOb;
    /// <summary>
    /// 背景
    /// </summary>
	public UISprite maskOb;
    /// <summary>
    /// 品质
    /// </summary>
    public UISprite colorOb;
    /// <summary>
    /// 新道具
    /// </summary>
    public GameObject newOb;
    /// <summary>
    /// 等级(主要用于技能书)
    /// </summary>
    public UILabel lv;
    /// <summary>
    /// 强化标志
    /// </summary>
    public UISprite remouldIcon;
    /// <summary>
    /// 强化数量
    /// </summary>
    public UILabel remouldProgress;

    private UIDragItem dragItem;
    private UIDraggablePanel draggablePanel;
    /// <summary>
    /// Texture on the icon at Awake, shown again whenever the slot is empty.
    /// </summary>
    private Texture emptyTex;

    private string _rid = string.Empty;
    private bool _selected;

    /// <summary>
    /// 鼠标零点在item中的位置(方向:右下)
    /// </summary>
    private Vector3 RIGHT_DOWN = new Vector3(29f, -26f, -20f);

    /// <summary>
    /// Maps localized attribute names to item icon indexes; Redraw uses a skill's first attribute
    /// with it when the skill has no row in the moor skill description table.
    /// </summary>
    public static Dictionary<string, object> attribName = Logic.GameUtil.NewMapping(new object[]{
        L.BaggageItem_1,"40748",
        L.BaggageItem_2,"40749",
        L.BaggageItem_3,"40750",
        L.BaggageItem_4,"40751",
        L.BaggageItem_5,"40752"
    });
	
	private void Awake()
	{
		// Reuses a UIDragItem already on the object or adds one; dragging stays off until Redraw
		// finds an item.
		Scheduler.Call(() =>
		{
			// 为控件加上拖放功能
	    	dragItem = gameObject.GetComponent<UIDragItem>();
			if (dragItem == null)
		    {
		    	dragItem = gameObject.AddComponent<UIDragItem>();
		    }
			dragItem.icon = iconOb;
		    dragItem.canDrag = false;
		    dragItem.dropItemEvent += DropItem;
		    emptyTex = iconOb.mainTexture;
		});
	}
	
	private void Start()
	{
		// Finds the nearest UIDraggablePanel among the parents, which OnScroll needs before it
		// does anything.
		Scheduler.Call(() =>
		{
			if (draggablePanel == null)
			{
				draggablePanel = NGUITools.FindInParents<UIDraggablePanel>(gameObject);
			}
		});
		
	}
	
	private void OnDestroy()
	{
		// Removes the amount trigger for the current item, so the object no longer calls into this
		// slot.
		Scheduler.Call(() =>
		{
			RemoveItemRegister(_rid);
		});
		
	}
	
	/// <summary>
	/// Accepts only drops from an equipment slot; the item goes back into the local user's bag.
	/// </summary>
	private void DropItem(GameObject item, GameObject sender)
	{
		BaggageEquipItem i = item.GetComponent<BaggageEquipItem>();
		
		if (i == null)
			return;
		
		// Stays empty when the dragged slot has no rid or no free position is found, and both
		// cases end in the alert below.
		string freepos = string.Empty;

        if (!string.IsNullOrEmpty(i.rid))
        {
            Logic.Property objProp = Logic.Rid.FindObjectByRid(i.rid);
            // Equipment and other items ask for a free position with different container
            // arguments.
            if (Logic.PropertyM.IsEquipment(objProp))
            {
                freepos = Logic.ContainerM.GetFreePos(Logic.ME.user, 1);
            }
            else
            {
                freepos = Logic.ContainerM.GetFreePos(Logic.ME.user, 125);
            }
        }
		if(string.IsNullOrEmpty(freepos))
		{
			App.alart.Show(L.BaggageItem_6);
			return;
		}

        Logic.Operation.CmdUnequip.Go(i.rid, Logic.ME.GetRid(), freepos);

        // After the command, the object is unloaded from the container of the player whose gear is
        // shown.
        Logic.Property obj = Logic.Rid.FindObjectByRid(i.rid);
        //清除之前的装备和提升幅度
        ((Logic.Rid.FindObjectByRid(BaggageUI.player) as Logic.Container)).UnloadProperty(obj);
        SoundPlay.Play("ef_btn_015");

        // 新手流程记录: 卸下装备
        NewBie.RecordNewbieOp("BaggageEquip", "Unload");
	}

	public string rid
	{
		get { return _rid; }
		set
		{
			// Assigning the current value does nothing, so the trigger is not removed and added
			// again.
			if (_rid == value)
			{
				return;
			}
			// Unregistering comes first, while _rid still names the old object.
			RemoveItemRegister(_rid);
			// An rid with no known object is stored as null, so the slot draws empty.
			if (Logic.Rid.FindObjectByRid(value) == null)
			{
				_rid = null;
			}
			else
			{
				_rid = value;
			}
			AddItemRegister(_rid);
			
			Redraw ();
		}
	}

	/// <summary>
	/// Empty, null or unknown rids are skipped.
	/// </summary>
	private void RemoveItemRegister(string rid)
	{
		if(rid == string.Empty || rid == null)
			return;
		
		Logic.Property ob = Logic.Rid.FindObjectByRid(rid);
		if(ob == null)
			return;
		
		ob.dbase.RemoveTriggerField(gameObject.GetInstanceID().ToString());

	}
	
	private void AddItemRegister(string rid)
	{
		if(rid == string.Empty || rid == null)
			return;
		
		Logic.Property ob = Logic.Rid.FindObjectByRid(rid);
		if(ob == null)
			return;
		
		// The key is the same instance-ID string that RemoveItemRegister passes, and only amount
		// changes fire UpdateItem.
		ob.dbase.RegisterTriggerField(gameObject.GetInstanceID().ToString(),
		                           new string[]{"amount"},
		                           new Task(UpdateItem));
	}

	/// <summary>
	/// At an amount of 0 or below, the object is unloaded from the local user and rid is cleared,
	/// which unregisters the trigger and redraws the slot empty; 1 hides the count; 5 shows "*5".
	/// </summary>
	private void UpdateItem(object para, object[] list)
	{
		Logic.Property ob = Logic.Rid.FindObjectByRid(_rid);
		int amount = ob.GetAmount();
		if (amount <= 0)
		{
			Logic.ME.user.UnloadProperty(ob);
			rid = null;
		}
		else if (amount == 1)
		{
			amountOb.gameObject.SetActive(false);
		}
		else
		{
			amountOb.gameObject.SetActive(true);
			amountOb.text = "*" + amount;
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
			maskOb.gameObject.SetActive(_selected);
		}
	}

    public void ClearChipIcon()
    {
        // Redraw calls this first so that a descendant named chip from an earlier draw does not
        // stay; DestroyImmediate removes it at once rather than at the end of the frame.
        GameObject child = U3DUtil.FindChildDeep(gameObject, "chip");
        if (child != null)
        {
            child.SetActive(false);
            Object.DestroyImmediate(child);
        }
    }
	
	public void Redraw()
	{
        ClearChipIcon();

        remouldIcon.gameObject.SetActive(false);
        remouldProgress.gameObject.SetActive(false);
		
		Logic.Property ob = null;

		// The assignment inside the condition keeps the looked-up object for the rest of the
		// method.
		if( string.IsNullOrEmpty(rid) || (ob = Logic.Rid.FindObjectByRid(rid)) == null)
		{
			selected = false;
			iconOb.mainTexture = emptyTex;
			amountOb.gameObject.SetActive(false);
			colorOb.gameObject.SetActive(false);
			lv.gameObject.SetActive(false);
            GetComponent<ButtonClickEffect>().enabled = false;
			dragItem.canDrag = false;
			newOb.SetActive(false);
            // Empty slots play no click sound; a filled slot sets one below.
            gameObject.GetComponent<BtnSound>().soundName = string.Empty;
			return;
		}
        gameObject.GetComponent<BtnSound>().soundName = "ef_btn_011";
		
	    remouldIcon.gameObject.SetActive(false);
        remouldProgress.gameObject.SetActive(false);
		dragItem.canDrag = true;
		maskOb.gameObject.SetActive(_selected);
        GetComponent<ButtonClickEffect>().enabled = true;
		// An item with a god equipment ID above 0 takes its icon from MiracleM; otherwise the icon
		// depends on the class ID.
		int godId = ob.GetGodEquipId();
		//显示神器
		if(godId > 0)
		{
			int iconId = MiracleM.GetGodEquipIcon(godId);
			string godIconPath = "Textures/itemIcon/itemicon_" + iconId.ToString();
			ResourceCtr.DownLoad(godIconPath, (texture) =>
			{
				if(iconOb != null)
				{
					iconOb.mainTexture = texture as Texture;
				}
			}, ResourceCtr.PRIORITY.NORMAL);
		}
		else
		{
			int classId = ob.GetClassID();
			string temp = rid;
			// This class ID shows a skill icon. It comes from the moor skill description row for
			// skill_id; without a row, it comes from the item icon that attribName gives for the
			// skill's first attrib.
			if(classId == 54507)
			{
				string classIndex = string.Empty;
				string iconPath = string.Empty;
				
				int skillId = -1;
				if(ob.Query("skill_id") != null)
				{
					skillId = ob.Query("skill_id").AsInt;
				}
				
				if(skillId != -1)
				{
					IRow skillRow = GameConfig_moor_skill_desc.FindByKey(skillId);
					if (skillRow != null)
					{
						int iconId = skillRow.Query<int>("icon");
						iconPath = TextureLoader.GetSkillIconTexture(iconId);
					}
					else
					{
						Logic.Dbase baseDbase = Logic.SkillM.GetSkillInfo(skillId);
						if(baseDbase.Query("attrib") != null &&
							baseDbase.Query("attrib").AsArray.Count > 0)
						{
							classIndex = attribName[baseDbase.Query("attrib").AsArray[0].AsString].ToString();
							iconPath = TextureLoader.GetItemIconTexture(classIndex);
						}
					}
				}
				ResourceCtr.DownLoad(iconPath, (texture) =>
				{
					if(iconOb != null && rid == temp)
					{
						iconOb.mainTexture = texture as Texture;
					}
				}, ResourceCtr.PRIORITY.NORMAL);
			}
			else if (classId == 54508)
			{
				// Uses the item icon that GetExSkillIcon returns for ex_skill_id, or for -1 when
				// the field is missing.
				int exId = -1;
				if (ob.Query("ex_skill_id") != null)
				{
					exId = ob.Query("ex_skill_id").AsInt;
				}
				ResourceCtr.DownLoad(TextureLoader.GetItemIconTexture(Logic.SkillM.GetExSkillIcon(exId).ToString()), (texture) =>
				{
					if(iconOb != null && rid == temp)
					{
						iconOb.mainTexture = texture as Texture;
					}
				}, ResourceCtr.PRIORITY.NORMAL);
			}
			else if (Logic.PropertyM.IsChip(ob))  //装备碎片
	        {
                // 显示碎片底图
                int iconId = ob.Query<int>("equip_chip_id");
                // Chips show the base icon for their equip_chip_id, then SetChipIcon adds a marker
                // on the icon object.
                ResourceCtr.DownLoad(TextureLoader.GetItemIconTexture(Logic.EquipChipM.GetIconID(iconId)), (texture) =>
                {
                    iconOb.mainTexture = texture as Texture;
                });

                // 显示碎片上的标记
                Logic.EquipChipM.SetChipIcon(iconOb.gameObject);
			}
			else
			{
                // The rid == temp checks in these callbacks stop a download that finishes after
                // the slot changed items from replacing the newer icon.
                ResourceCtr.DownLoad(TextureLoader.GetItemIconTexture(classId), (texture) =>
				{
					if(iconOb != null && rid == temp)
					{
						iconOb.mainTexture = texture as Texture;
					}
				}, ResourceCtr.PRIORITY.NORMAL);
			}
		}
		
		// A count of 1 or less hides the label; 3 shows "*3".
		if(ob.GetAmount() <= 1)
		{
			amountOb.gameObject.SetActive(false);
		}
		else
		{
			amountOb.gameObject.SetActive(true);
			amountOb.text = "*" + ob.GetAmount();
		}
		
		if (Logic.PropertyM.IsEquipment(ob))
		{
			lv.gameObject.SetActive(true);
			// Equipment shows "Lv" plus level_request, except the four equip_type values listed
			// below, which hide the label.
			lv.text = "Lv" + ob.Query<int>("level_request").ToString();
			if(ob.Query<int>("equip_type") == 50
			     ||ob.Query<int>("equip_type") == 23
			     ||ob.Query<int>("equip_type") == 42
			     ||ob.Query<int>("equip_type") == 43)
			{
				lv.gameObject.SetActive(false);
			}
			
			bool isValid = false;
			
			// The badge counts valid enchantments plus enchase entries, only for equipment that is
			// neither book nor gem: 1 and 2 show 3.
			int validCount = 0;
			if (ob.Query("enchant_cost") != null && ob.Query("enchant_cost").IsArray)
			{
				validCount += Logic.BlackSmithUIM.GetValidEnchantCount(ob.Query("enchant_cost").AsArray);
			}
			if (ob.Query("enchase_cost") != null && ob.Query("enchase_cost").IsArray)
			{ 
    			validCount += ob.Query("enchase_cost").AsArray.Count;
			}
			
			if(!Logic.PropertyM.IsBookEquip(ob) && !Logic.PropertyM.IsGemEquip(ob)
				&& validCount > 0)
			{
				isValid = true;
			}
			
			if(isValid)
			{
				remouldIcon.gameObject.SetActive(true);
                remouldProgress.gameObject.SetActive(true);
				remouldProgress.text = validCount.ToString();
                remouldProgress.text = validCount.ToString();
			}
			else
			{
				remouldIcon.gameObject.SetActive(false);
				remouldProgress.gameObject.SetActive(false); 
			}
		}
        else if (Logic.PropertyM.IsSkillBook(ob))
        {
            // 显示带颜色的等级(如:E级, 蓝色)
            if (ob.Query("skill_level") != null && ob.QueryAttrib("skill_level") > 0)
            {
                // The color comes from skillBookColor at index level minus 1, so level 1 uses the
                // first entry.
                SetLv(ob.QueryAttrib("skill_level"), Logic.SkillShopM.skillBookColor[ob.QueryAttrib("skill_level") - 1], RIGHT_DOWN);
            }
            else
            {
                lv.gameObject.SetActive(false);
            }
        }
        else
        {
            lv.gameObject.SetActive(false);
        }

        // Chips take their quality from the chip table by equip_chip_id; other items use their
        // color field.
        int color = 0;
        if ( Logic.PropertyM.IsChip( ob ) )
        {
            color = Logic.EquipChipM.GetiColor(ob.Query<int>( "equip_chip_id" ));
        }
        else
        {
            color = ob.Query<int>( "color" );
        }

        // Listed codes turn the frame on with a matching sprite, with two codes sharing one; any
        // other code hides it.
        switch ( color )
        {
            case 194:
                colorOb.gameObject.SetActive( true );
                colorOb.spriteName = "图标（蓝）";
                break;
            case 197:
                colorOb.gameObject.SetActive( true );
               colorOb.spriteName = "图标（暗金）";
                break;
            case 195:
            case 206:
                 colorOb.gameObject.SetActive( true );
                colorOb.spriteName = "图标（黄）";
                break;
            case 196:
                colorOb.gameObject.SetActive( true );
                colorOb.spriteName = "图标（绿）";
                break;
            case 201:
                colorOb.gameObject.SetActive( true );
                colorOb.spriteName = "图标（紫）";
                break;
            default:
                colorOb.gameObject.SetActive( false );
                break;
        }
		
		// The new-item marker shows only when is_new is exactly 1.
		newOb.SetActive(ob.Query<int>("is_new") == 1);
	}

	void OnScroll(float delta)
	{
		// Does nothing until Start has found a panel; the panel is looked up again before each
		// scroll.
		if (enabled && NGUITools.GetActive(gameObject) && draggablePanel != null)
		{
			draggablePanel = NGUITools.FindInParents<UIDraggablePanel>(gameObject);
			draggablePanel.Scroll(delta);
		}
	}

    /// <summary>
    /// 设置右下角显示文本(技能等级)
    /// </summary>
    /// <param name="skillLv">技能等级(1为E度,5为A, 0是不显示)</param>
    /// <param name="color">颜色代码</param>
    /// <param name="pos">鼠标零点在item中的位置(方向:右下)</param>
    private void SetLv(int skillLv, string color, Vector3 pos)
    {
        if (lv != null)
        {
            // 技能等级大于0才显示
            string lvText = string.Empty;
            // Levels of 0 or below change nothing.
            if (skillLv > 0)
            {
                // The grade text is indexed by level minus 1, so level 2 reads levelEnDesc[1]; the
                // color string goes in front of it in the label text.
                lvText = Logic.SkillShopM.levelEnDesc[skillLv - 1];
                lv.pivot = UIWidget.Pivot.Right;
                lv.text = color + lvText;
                lv.transform.localPosition = pos;
                // Right-aligned at RIGHT_DOWN with this scale, the text ends at the item's lower
                // right corner.
                lv.transform.localScale = new Vector3(19, 19, 1);
                lv.gameObject.SetActive(true);
            }
        }
    }
}
