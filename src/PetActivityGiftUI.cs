/*
 * Opens a gift-detail screen for one item class. The static Show reads the item's config row,
 * parses its dbase string, and stores the gift name, pet ids and item descriptions in static
 * fields before it downloads the screen prefab. When the prefab wakes, Init builds the background
 * and a shared info panel, then loads a pet sub-panel under the child named 使魔界面 and hands it the
 * info panel and pet ids. Finally it wires the tab menus so that each menu shows its matching
 * panel.
 */
using UnityEngine;
using Logic;
using Logic.LPC;
using System.Collections.Generic;
using System;

public class PetActivityGiftUI : MonoBehaviour
{
	public static ScrollInfoPanel infoPanel;
	public static PetActivityGiftUI instance;

	public Texture returnIcon;
	public List<GameObject> menus;
	public List<GameObject> panels;
	public static List<int> petsID;
	public static LPCValue itemsDesc;
	public static String giftName;

	private PetActivityPet petPanel;
	private int selectedIndex = 0;

	void Awake()
	{
		Scheduler.Call(delegate() {
			Init();
		});
	}

	/// <summary>
	/// The statics must be filled here, before the prefab is instantiated, because its Init and
	/// child components read petsID, giftName and itemsDesc. A missing pet_id key leaves an empty
	/// list, and a missing item_desc key leaves the empty value from LPCValueFactory.Create.
	/// </summary>
	public static void Show(int classID)
	{
		IRow row = GameConfig_item.FindByClassId(classID);
		LPCValue value =  LPCRestoreString.RestoreFromString(row.Query<string>( "dbase"));
		giftName = row.Query<string>( "name" );
		petsID = new List<int>();
		if( value.AsMapping.ContainsKey( "pet_id" ) )
		{
			foreach( LPCValue v in value.AsMapping[ "pet_id" ].AsArray.Values )
			{
				petsID.Add( v.AsInt );
			}
		}

		itemsDesc=LPCValueFactory.Create();
		if( value.AsMapping.ContainsKey( "item_desc" ) )
		{
			itemsDesc = ScriptM.Formula<LPCValue>(  value.AsMapping[ "item_desc" ].AsString );
		}
		// If no object named 新界面 exists when the download finishes, nothing is instantiated and
		// the screen does not open.
		ResourceCtr.DownLoad( "prefabs/PetActivityGift/ui_PetActivityGiftUI", (UnityEngine.Object prefab)=>{
			GameObject GO= GameObject.Find( "新界面" );
			if( GO == null )
				return;
			GameObjectLoader.InstantiateLayer( prefab as GameObject, GO.transform );
		}, ResourceCtr.PRIORITY.HIGHT, 300);
	}

	public virtual void Init()
	{
		instance = this;
		GameObject GB = ResourceLoader< GameObject, DefaultParser>.RawObject("prefabs/Background");
		GameObjectLoader.InstantiateLayer(GB, transform.FindChild("Panel"));

		GameObject prefab = ResourceLoader< GameObject, DefaultParser >.RawObject("prefabs/InfoPanel");
		GameObject infoPanelObj = GameObjectLoader.InstantiateLayer(prefab, transform);

		infoPanel = infoPanelObj.GetComponent<ScrollInfoPanel>();

		ResourceCtr.DownLoad( "prefabs/PetActivityGift/ui_GiftPet", (UnityEngine.Object petPrefab)=>{
			GameObject GO= U3DUtil.FindChildDeep( gameObject ,"使魔界面" );
			if( GO == null )
				return;
			GameObject petGO = GameObjectLoader.InstantiateLayer( petPrefab as GameObject, GO.transform );

			petPanel = petGO.GetComponent<PetActivityPet>();
			petPanel.SetInfopanelAndPets( infoPanel, petsID );
			
		} , ResourceCtr.PRIORITY.HIGHT, 300 );


		// The return button destroys the whole screen object, including the pet sub-panel parented
		// under it.
		infoPanel.AddButton( returnIcon, delegate(int index) {
			Destroy( gameObject );
		});
		U3DUtil.FindChild( menus[0], "Label").GetComponent< UILabel >().text = L.Pet_Activity_Gift_1;
		U3DUtil.FindChild( menus[1], "Label").GetComponent< UILabel >().text = L.Pet_Activity_Gift_2;
		U3DUtil.FindChildDeep( gameObject, "Title" ).GetComponent< UILabel >().text = "[ffc75a]" + L.Pet_Activity_Gift_3;

		InitMenu();

	}
	
	private void InitMenu()
	{
		for( int i=0; i<menus.Count; i++)
		{
			menus[i].GetComponent< CButton >().ClickHandler += ShowPanel;
		}
		ShowPanel( menus[0] );
	}
	
	/// <summary>
	/// Menu i controls panels[i], so sender must be one of menus. The highlight is refreshed before
	/// the early return, so clicking the current tab still updates it. On the first call from
	/// InitMenu the index is already 0, so no panel is toggled.
	/// </summary>
	private void ShowPanel( GameObject sender)
	{
		SetMenuSelected( sender );

		if( selectedIndex == menus.IndexOf( sender ) )
			return;
		panels[ selectedIndex ].SetActive( false );
		selectedIndex = menus.IndexOf( sender );
		panels[ selectedIndex ].SetActive( true );

	}

	private void  SetMenuSelected( GameObject menu )
	{
		foreach(GameObject go in menus)
		{
			U3DUtil.FindChild( go, "选中" ).SetActive( go == menu );
		}
	}

	protected  void ShowDesc( LPCValue data )
	{
		infoPanel.UpdateText( data.AsMapping[ "desc" ].AsString );
	}

}
