/*
 * Displays one rob target: name, level, fight point, icon, a chip marker and a killed state, all
 * taken from the target array given to SetData. Awake caches the child widgets, so SetData must
 * come after it. A static selectedItem ensures that only one item shows its highlight at a time.
 */
using UnityEngine;
using Logic;
using Logic.LPC;

public class RobLineageItem : MonoBehaviour {
	private UITexture icon;
	private GameObject clicked;
	private UILabel playerName;
	private UILabel level;
	private UILabel fightPoint;
	/// <summary>
	/// This is shared by all items and holds the one whose highlight is on.
	/// </summary>
	public static RobLineageItem selectedItem;
	public LPCValue data;
	private GameObject killed;
	private GameObject chip;
	private UISprite chipNO;
	void Awake()
	{
		icon = gameObject.GetComponentInChildren<UITexture>();
		playerName = U3DUtil.FindChild(gameObject,"Name").GetComponent<UILabel>();
		level = U3DUtil.FindChild(gameObject,"Lv").GetComponent<UILabel>();
		fightPoint = U3DUtil.FindChild(gameObject,"FightPoint").GetComponent<UILabel>();
		clicked = U3DUtil.FindChild(gameObject,"Clicked");
		killed = U3DUtil.FindChild(gameObject,"Killed");
		chipNO = U3DUtil.FindChildDeep(gameObject,"chipNO").GetComponent<UISprite>();
		chip = U3DUtil.FindChild(gameObject,"Chip");
	}
	
	public void SetData(LPCValue v) {
		data = v;
		playerName.text = data.AsArray[1].AsString;
		level.text = data.AsArray[2].AsString ;
		fightPoint.text = data.AsArray[5].AsString ;
		int lineageId = data.AsArray[7].AsInt;
		// The chip marker is hidden if the player already holds that chip or the target is already
		// robbed. Otherwise the marker sprite is chosen by appending the chip index.
		if((LineageChipM.GetLineageByID(lineageId) != null && LineageChipM.GetLineageByID(lineageId).AsArray.Count > data.AsArray[8].AsInt && LineageChipM.GetLineageByID(lineageId).AsArray[data.AsArray[8].AsInt].AsInt > 0)
		   || data.AsArray[6].AsInt == 1)
		{
			chip.SetActive(false);
		}else
		{
			chip.SetActive(true);
			chipNO.spriteName = "碎片" + data.AsArray[8].AsString;
		}
			
			
		if(data.AsArray[6].AsInt == 1)
		{
			killed.SetActive(true);
			GrayCtr.StartGray(icon.gameObject);
		}else
		{
			killed.SetActive(false);
			GrayCtr.StopGray(icon.gameObject);
		}
		int style = data.AsArray[3].AsInt;
		string symbol = TextureLoader.GetPlayerBigIcon(style);
		// A positive integer at index 9 replaces the style icon with a portrait.
		if(data.AsArray.Count >=10 && data.AsArray[9]!=null&& data.AsArray[9].IsInt && data.AsArray[9].AsInt > 0)
			symbol = TextureLoader.GetPlayerPortraitIcon(data.AsArray[9].AsInt);
		
		ResourceCtr.DownLoad(symbol, delegate(UnityEngine.Object texture)
		                     {
			// This skips the texture if the item has been given a target with a different style
			// while the download was pending.
			if(icon != null && style == data.AsArray[3].AsInt)
				icon.mainTexture = texture as Texture;
		}, ResourceCtr.PRIORITY.NORMAL, 300);
	}

	void OnClick()
	{
		SetSelected(true);
	}
	
	void SetSelected(bool selected)
	{
		// Selecting an item first turns off the previous item's highlight, so only one stays on.
		if(selected)
		{
			if(selectedItem != null)
			{
				selectedItem.SetSelected(false);
			}
			selectedItem = this;
		}
		clicked.SetActive(selected);
		
	}
}
