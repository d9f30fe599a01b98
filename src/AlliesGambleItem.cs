/*
 * Shows one slot of a gamble wheel. SetIcon stores a bonus mapping, draws its icon and amount, and
 * frames odd slots. GetDesc later turns the same stored mapping into description lines. The slot's
 * mask marks it as selected, and selecting the slot raises OnClickEventHandler with the slot as
 * sender, so a listener can show its description.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Logic;
using static Logic.Operation;
using Logic.LPC;

public class AlliesGambleItem : MonoBehaviour
{
	public delegate void OnClickHandler(AlliesGambleItem sender);
	/// <summary>
	/// Raised only when the slot becomes selected, not when it is deselected. The sender is this
	/// slot, so listeners can read v and index.
	/// </summary>
	public event OnClickHandler OnClickEventHandler;
	
	/// <summary>
	/// Maps frame keys to sprite names for the color sprite; only the #3 entry is read, in SetIcon.
	/// </summary>
	private static Dictionary<string, object> table = GameUtil.NewMapping(
		"#8", "图标（绿）",
		"#2", "图标（蓝）",
		"#3", "图标（黄）",
		"#7", "图标（暗金）"
		);
	
	/// <summary>
	/// The bonus mapping last passed to SetIcon. GetDesc reads it, and listeners read its type and
	/// amount once the slot is picked.
	/// </summary>
	public LPCValue v;
	public int index;
	public UITexture icon ;
	public UILabel count;
	public UISprite color;
	public UISprite mask;
		
	/// <summary>
	/// here to hook the selected state.
	/// </summary>
	/// <param name='bSelected'>
	/// If set to <c>true</c> b selected.
	/// </param>
	void OnSelect(bool bSelected)
	{
		// The mask is shown while the slot is selected and hidden on deselect. The sound and the
		// event fire only on selection, and only when someone is subscribed.
		mask.gameObject.SetActive(bSelected);
        if(bSelected && OnClickEventHandler != null)
        {
            SoundPlay.Play("ef_btn_001",false,false, SoundPlay.SoundPlayMode.INTERRUPT);
			OnClickEventHandler(this);
        }
    }
	
	public void SetIcon(LPCValue bonus, int i)
	{
		// Clears the previous amount and frame first, so a reused slot shows nothing stale when
		// the new bonus has no type or an unrecognised type.
		count.text = string.Empty;
		v = bonus;
		color.gameObject.SetActive(false);
		
		// Odd slot indices get the frame sprite: with eight slots, 1, 3, 5 and 7 are framed and
		// the even ones are not.
		if(i % 2 != 0)
		{
			color.gameObject.SetActive(true);
			color.spriteName = table["#3"].ToString();
		}
		
		// A bonus without a type keeps a blank count and whatever texture the icon already had.
		if( bonus.AsMapping["type"] == null)
		{
            return;
		}
		
		string type = bonus.AsMapping["type"].AsString;
		
		switch( type )
		{
            case "money":
			    // The icon arrives asynchronously. The null test skips the assignment when the
			    // slot has been destroyed before the download completes.
			    ResourceCtr.DownLoad(TextureLoader.GetItemIconTexture("money"),(p)=>{
				    if(icon != null)
				    {
					    icon.mainTexture = p as Texture;
				    }
			    } );
			    // Resource bonuses all show their amount as a plain number. The cases differ only
			    // in the icon name passed to the loader, which equals the type string.
			    count.text = bonus.AsMapping["amount"].AsInt.ToString();
			break ;
            case "exp":
			    ResourceCtr.DownLoad(TextureLoader.GetItemIconTexture("exp"),(p)=>{
				    if(icon != null)
				    {
					    icon.mainTexture = p as Texture;
				    }
			    } );
			    count.text = bonus.AsMapping["amount"].AsInt.ToString();
			break ;
            case "sp":
			    ResourceCtr.DownLoad(TextureLoader.GetItemIconTexture("sp"),(p)=>{
				    if(icon != null)
				    {
					    icon.mainTexture = p as Texture;
				    }
			    } );
			    count.text = bonus.AsMapping["amount"].AsInt.ToString();
			break ;
            case "bsp":
			    ResourceCtr.DownLoad(TextureLoader.GetItemIconTexture("bsp"),(p)=>{
				    if(icon != null)
				    {
					    icon.mainTexture = p as Texture;
				    }
			    } );
			    count.text = bonus.AsMapping["amount"].AsInt.ToString();
			    break;
            case "rep":
			    ResourceCtr.DownLoad(TextureLoader.GetItemIconTexture("rep"),(p)=>{
				    if(icon != null)
				    {
					    icon.mainTexture = p as Texture;
				    }
			    } );
			    count.text = bonus.AsMapping["amount"].AsInt.ToString();
			break ;
            case "skill_point":
			    ResourceCtr.DownLoad(TextureLoader.GetItemIconTexture("skill_point"),(p)=>{
				    if(icon != null)
				    {
					    icon.mainTexture = p as Texture;
				    }
			    } );
			    count.text = bonus.AsMapping["amount"].AsInt.ToString();
			break ;
            case "embattle_num":
			    ResourceCtr.DownLoad(TextureLoader.GetItemIconTexture("embattle_num"),(p)=>{
				    if(icon != null)
				    {
					    icon.mainTexture = p as Texture;
				    }
			    } );
			    count.text = bonus.AsMapping["amount"].AsInt.ToString();
			break ;
            case "faith":
			    ResourceCtr.DownLoad(TextureLoader.GetItemIconTexture("faith"),(p)=>{
				    if(icon != null)
				    {
					    icon.mainTexture = p as Texture;
				    }
			    } );
			    count.text = bonus.AsMapping["amount"].AsInt.ToString();
			break ;
            case "gem":
			    ResourceCtr.DownLoad(TextureLoader.GetItemIconTexture("gem"),(p)=>{
				    if(icon != null)
				    {
					    icon.mainTexture = p as Texture;
				    }
			    } );
			    count.text = bonus.AsMapping["amount"].AsInt.ToString();
			break ;
            case "lineage_point":
			    ResourceCtr.DownLoad(TextureLoader.GetItemIconTexture("lineage_point"),(p)=>{
				    if(icon != null)
				    {
					    icon.mainTexture = p as Texture;
				    }
			    } );
			    count.text = bonus.AsMapping["amount"].AsInt.ToString();
			break ;
            case "totem_chip":
			    ResourceCtr.DownLoad(TextureLoader.GetItemIconTexture("totem_chip"),(p)=>{
				    if(icon != null)
				    {
					    icon.mainTexture = p as Texture;
				    }
			    } );
			    count.text = bonus.AsMapping["amount"].AsInt.ToString();
			break ;
            case "talent":
			    ResourceCtr.DownLoad(TextureLoader.GetItemIconTexture("talent"),(p)=>{
				    if(icon != null)
				    {
					    icon.mainTexture = p as Texture;
				    }
			    } );
			    count.text = bonus.AsMapping["amount"].AsInt.ToString();
			break ;
            case "item":
			    // Items get their icon by class_id rather than by the type name.
			    int itemtypeid = bonus.AsMapping["class_id"].AsInt;
			    LPCValue colorValue = bonus.AsMapping["color"];
			    string colorStr = "#1";
				if( colorValue != null )
				    colorStr = ColorLPC.GetNGUIColor(colorStr);
				
				ResourceCtr.DownLoad(TextureLoader.GetItemIconTexture(itemtypeid),(p)=>{
				    if(icon != null)
				    {
					    icon.mainTexture = p as Texture;
				    }
			    } );
			    // An item's count is shown only when amount is present and above 1, so a single
			    // item shows no number.
			    if( bonus.AsMapping.ContainsKey("amount") && bonus.AsMapping["amount"].AsInt > 1 )
			    {
				    int useNum = bonus.AsMapping["amount"].AsInt;
				    count.text = useNum.ToString();
			    }
			break;
		}
	}
	
	/// <summary>
	/// Returns description lines for the stored bonus. Returns null when no bonus is stored, or
	/// when it has neither class_id nor type.
	/// </summary>
	public List<string> GetDesc()
	{
		List<string> strList = new List<string>();
		
		LPCValue gambleValue = v;
		
		if(v == null)
		    return null;
		
		// A class_id takes precedence over type: the mapping is turned into an Item property and
		// described for the current player's rid.
		if(gambleValue.AsMapping["class_id"] != null)
		{
			Property prop = new Item(PropertyM.ConvertDbase(gambleValue.AsMapping));
			
			strList.AddRange( PropertyDescM.GetDesc(prop,ME.GetRid()) );	
			return strList;
	    }
		
		if(gambleValue.AsMapping["type"] == null)
		{
			return null;
		}
		
		string type = gambleValue.AsMapping["type"].AsString;
		
		// Chip types carry the miracle id after a slash. For example, "miracle_chip/12" splits
		// into "miracle_chip" and "12", giving id 12.
		if( type.Contains("miracle_chip") )
		{
			string[] part = type.Split(new char[]{'/'});
			int miracle_id = int.Parse(part[1]);
			IRow miracleRow = MiracleM.GetOneGodData(miracle_id);
			string godName = miracleRow.Query<string>("name");
			int cur = 0;
			
			// The player's chips are a mapping from miracle id, as a string, to a count; a missing
			// entry leaves cur at 0.
			LPCValue chip = ME.user.Query("miracle_chip",true);

			if( chip != null && chip.IsMapping && chip.AsMapping.Count > 0 && chip.AsMapping.ContainsKey(miracle_id.ToString()) )
			{
				cur = chip.AsMapping[miracle_id.ToString()].AsInt;
			}
			
			// Progress reads as owned over required; for example, 3 owned of 10 needed shows
			// "3/10".
			string chipTempStr = string.Format("{0}/{1}", cur, miracleRow.Query<int>("active_request"));
			strList.Add(string.Format("[ffc75a]{0}{1}", godName,L.AlliesGambleItem_1));
			strList.Add(string.Format(L.AlliesGambleItem_2, "[ffc75a]", chipTempStr));
			return strList;
		}
		
		if(type.Equals("item"))
		{
			int itemid = gambleValue.AsMapping["class_id"].AsInt;
			strList.AddRange(PropertyDescM.GetItemDesc(itemid));
		}else
		{
			// Any other type is described by its type name.
			strList.AddRange(MysticalShopM.GetPropDesc(type));
		}
		
		return strList;
	}
}
