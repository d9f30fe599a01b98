/*
 * Builds the reward list of the gift screen from the statics that PetActivityGiftUI.Show filled:
 * one ActivityItem per entry of itemsDesc, arranged in a centred grid. A single item is selected
 * at a time, and its desc text is shown in PetActivityGiftUI.infoPanel.
 */
using UnityEngine;
using Logic;
using Logic.LPC;
using System.Collections.Generic;

public class PetActivityItem : MonoBehaviour
{
	public UILabel giftName;
	public UILabel content1;
	public UILabel content2;
	public UILabel content3;
	public UIGrid grid;
	public GameObject itemPrefab;
	public List<ActivityItem> items = new List<ActivityItem>();

	private ActivityItem selectedItem;

	void Start()
	{
		Scheduler.Call(delegate() {
		giftName.text = "[df624d]"+ PetActivityGiftUI.giftName;
		content1.text = "[ffc75a]" + L.Pet_Activity_Gift_4;
		content2.text = "[ffc75a]" + L.Pet_Activity_Gift_5;
		content3.text = "[ffc75a]" + L.Pet_Activity_Gift_6;
		InitReward();
		if( items.Count > 0 )
		{
			ItemSelected( items[0] );
		}
		});
	}

	/// <summary>
	/// Each time the object is enabled again, the first item is reselected, so its description
	/// replaces whatever the shared info panel was showing.
	/// </summary>
	void OnEnable()
	{
		if( items.Count > 0 )
		{
			ItemSelected( items[0] );
		}
	}

	private void InitReward()
	{	
		LPCValue value = LPCValueFactory.CreateArray();
		value=PetActivityGiftUI.itemsDesc;
		for( int i = 0; i < value.AsArray.Count ; i++)
		{
			GameObject childObj = GameObjectLoader.InstantiateLayer(itemPrefab, grid.transform);
			childObj.SetActive(true);
			ActivityItem activity = childObj.GetComponent< ActivityItem >();
			activity.SetItem( value.AsArray[i] );
			activity.itemSelected += ItemSelected;
			items.Add( activity );
			if( value.AsArray[i].AsMapping.ContainsKey( "color" ) )
			{
				string color = value.AsArray[i].AsMapping[ "color" ].AsString;
				UISprite sprite = U3DUtil.FindChildDeep( childObj, "物品颜色" ).GetComponent< UISprite >();
				sprite.spriteName = string.Format( "图标（{0}）", color );
				sprite.gameObject.SetActive( true );
			}

		}
		// Centres the row: with cellWidth 100 and 3 items, the grid moves left by 50 * 2 = 100,
		// which puts the middle cell at the old x.
		Vector3 pos = grid.transform.localPosition;
		pos.x = pos.x - ( grid.GetComponent< UIGrid >().cellWidth / 2 ) * ( value.AsArray.Count - 1 );
		grid.transform.localPosition  = pos;
		grid.GetComponent< UIGrid >().Reposition();
	}

	/// <summary>
	/// The previous item is deselected first, so at most one stays highlighted. A null item clears
	/// the panel text.
	/// </summary>
	private void ItemSelected( ActivityItem item )
	{
		if( selectedItem != null )
		{
			selectedItem.SetSelected( false );
		}
		selectedItem = item;
		if( item != null )
		{
			selectedItem.SetSelected( true );
			PetActivityGiftUI.infoPanel.UpdateText( item.data.AsMapping[ "desc" ].AsString );
		}
		else
		{
			PetActivityGiftUI.infoPanel.UpdateText( string.Empty );
		}
	}
}
