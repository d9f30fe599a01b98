/*
 * Hosts the screen with rob and combine tabs and owns the shared info panel that both tab panels
 * write to. Show loads the prefab asynchronously under the full-screen anchor. Awake stores the
 * static singleton, creates the info panel and background, and opens the rob tab by default. Close
 * hands control to the world map.
 */
using UnityEngine;
using Logic;

public class DevilBlood : MonoBehaviour {
	public GameObject robBtn;
	public GameObject combineBtn;
	public GameObject robPanel;
	public GameObject combinePanel;

	public Texture gemTex;
	public Texture moneyTex;
	
	[HideInInspector]
	public ScrollInfoPanel infoPanel;
	[HideInInspector]
	public static DevilBlood singleton;

	public static void Show()
	{
		// A screen that is already open is not loaded again. The check is repeated in the
		// callback, because a second Show could finish loading first.
		if(singleton != null)
			return;
		ResourceCtr.DownLoad("prefabs/DevilBlood/DevilBlood",
		 	delegate(UnityEngine.Object prefab)
		    {    
				if(singleton != null)
					return;
				GameObject parent = FullScreenHardPoint.instance.gameObject;
				if (parent == null) return;
				GameObjectLoader.InstantiateLayer(prefab as GameObject, parent.transform);
		}, ResourceCtr.PRIORITY.HIGHT, 300);
	}
	
	// Use this for initialization
	void Awake () {
		// Set first, since the child panels reach the info panel through singleton.
		singleton = this;

		GameObject objInfo = ResourceLoader<GameObject, DefaultParser>.RawObject("prefabs/InfoPanel");
		GameObject instInfo = GameObjectLoader.InstantiateLayer(objInfo, transform.FindChild("Panel"));
		infoPanel = instInfo.GetComponent<ScrollInfoPanel>();
		infoPanel.AddAttribInfo("money",moneyTex);
		infoPanel.AddAttribInfo("gem",gemTex);

        //add background picture
        GameObject objBG = ResourceLoader<GameObject, DefaultParser>.RawObject("prefabs/Background");
        GameObjectLoader.InstantiateLayer(objBG, transform.FindChild("Panel"));
	
		robBtn.GetComponentInChildren<CButton>().ClickHandler += (GameObject sender) => {
			ShowPanel(robBtn);
		};
		combineBtn.GetComponentInChildren<CButton>().ClickHandler += (GameObject sender) => {
			ShowPanel(combineBtn);
		};

        // The rob tab is shown by default.
        ShowPanel(robBtn);

		Coroutine.DispatchService(HelpDialogUI._Show(GetType().ToString(), gameObject), null, null, string.Empty);
	}

	void ShowPanel(GameObject btn)
	{
		if(btn == robBtn)
		{
			U3DUtil.FindChild(robBtn, "Clicked").SetActive(true);
			robPanel.SetActive(true);
			// While the rob tab is showing, the combine tab gets a hint effect if
			// GetChipCombinCount is positive. The effect is attached only once.
			if(LineageChipM.GetChipCombinCount() > 0 && combineBtn.GetComponent<EffectHintTool>() == null)
				EffectHintTool.Get(combineBtn).AttachEffect("EffectPrefabs/ep_ef_ui_008_1", combineBtn.transform,new Vector3(1f,0f,0f),new Vector3(1.1f,1.1f,1));
			U3DUtil.FindChild(combineBtn, "Clicked").SetActive(false);
			combinePanel.SetActive(false);
		}else if(btn == combineBtn)
		{
			U3DUtil.FindChild(combineBtn, "Clicked").SetActive(true);
			combinePanel.SetActive(true);
			// Opening the combine tab removes its hint effect.
			if(combineBtn.GetComponent<EffectHintTool>() != null)
				EffectHintTool.Get(combineBtn).DetachEffect();
			U3DUtil.FindChild(robBtn, "Clicked").SetActive(false);
			robPanel.SetActive(false);
		}
	}

	public void Close()
	{
		WorldMapControl.Show();
	}

}
