/*
 * Controls one reward cell: Awake caches its icon, labels and tip from its own children and its
 * background, casing and check mark from the panel's children. SetItem fills the cell from a bonus
 * mapping with type, icon, desc, name and an optional color and vip, then picks a casing frame
 * from the color. The remaining methods switch between three visual states: a check mark that
 * drops in, a scaling background and a gray look. StartCheckMove holds RewardDialog.isWait true
 * until the tween's completion callback clears it.
 */
using UnityEngine;
using Logic;
using Logic.LPC;

public class RegisterRewardItem : MonoBehaviour 
{
	public GameObject panel;
	
	private UISprite check;
	private UISprite background;
	private UISprite casing;
	private UISprite tip;
	
	private UITexture icon;
	private UILabel lbTip;
	private UILabel lbItem;
	
	private int index;
	private string type;
	private string iconPath;
	private string color;
	private string desc;
	
	private void Awake()
	{
		tip = U3DUtil.FindChildDeep(this.gameObject, "Tip").GetComponent<UISprite>();
		icon = U3DUtil.FindChildDeep(this.gameObject, "Icon").GetComponent<UITexture>();
		lbItem = U3DUtil.FindChildDeep(this.gameObject, "Label").GetComponent<UILabel>();
		lbTip = U3DUtil.FindChildDeep(this.gameObject, "TipLabel").GetComponent<UILabel>();
		
		// panel must be assigned before Awake runs, or these lookups fail.
		background = U3DUtil.FindChildDeep(panel, "Background").GetComponent<UISprite>();
		casing = U3DUtil.FindChildDeep(panel, "Casing").GetComponent<UISprite>();
		check = U3DUtil.FindChildDeep(panel, "Check").GetComponent<UISprite>();
	}
	
	/// <summary>
	/// Removes the gray look and the background scaling but leaves the check mark as it is.
	/// </summary>
	public void Reset()
	{
		this.StopGray();
		this.StopBackgroundScale();
	}
	
	public void SetItem(LPCValue bonus, int index)
	{
		this.index = index;
		this.type = bonus.AsMapping["type"].AsString;
		this.iconPath = bonus.AsMapping["icon"].AsString;
		this.desc = bonus.AsMapping["desc"].AsString;
		// A missing color falls back to [d9d9d9], which SetBackGround treats as hiding the casing.
		this.color = bonus.AsMapping["color"] != null ? ColorLPC.GetNGUIColor(bonus.AsMapping["color"].AsInt) : "[d9d9d9]";
		this.lbTip.text = bonus.AsMapping["vip"] != null ? bonus.AsMapping["vip"].AsString : string.Empty;
		this.lbItem.text = bonus.AsMapping["name"].AsString;
		// The tip badge shows only when the vip text is not empty.
		if (this.lbTip.text != string.Empty)
		{
			tip.gameObject.SetActive(true);
		}
		else
		{
			tip.gameObject.SetActive(false);
		}
		this.SetIcon();
		this.SetBackGround();
	}
	
	private void SetIcon()
	{
		// iconPath is replaced by the resolved texture path before the download.
		this.iconPath = TextureLoader.GetItemIconTexture(this.iconPath);
		ResourceCtr.DownLoad(this.iconPath, icon, ResourceCtr.PRIORITY.NORMAL);
	}
	
	private void SetBackGround()
	{
		// Colors not listed here leave the casing's visibility and sprite as they were.
		switch (this.color)
		{
		case "[46bfb8]":
			casing.gameObject.SetActive(true);
			casing.spriteName = "图标（蓝）";
			break;
		case "[b6ff83]":
			casing.gameObject.SetActive(true);
			casing.spriteName = "图标（绿）";
			break;
		case "[ffc75a]":
			casing.gameObject.SetActive(true);
			casing.spriteName = "图标（黄）";
			break;
		case "[e4751b]":
			casing.gameObject.SetActive(true);
			casing.spriteName = "图标（暗金）";
			break;
		case "[d9d9d9]":
			casing.gameObject.SetActive(false);
			break;
		}
	}
	
	public void StartCheckMove()
	{
		RewardDialog.isWait = true;
		
		this.StopBackgroundScale();
		
		Vector3 targetpos = check.transform.localPosition;
		check.gameObject.SetActive(true);
		// The check starts 15 units below its resting place and springs back over 0.4 seconds;
		// iTween then calls OnCheckMoveEnd by name on this object, which clears isWait.
		check.transform.localPosition = new Vector3(targetpos.x,targetpos.y-15,targetpos.z);
		check.alpha = 1;
		
		iTween.MoveTo(check.gameObject, iTween.Hash("position", targetpos, "islocal", true,
		                                                              "easeType", iTween.EaseType.easeOutElastic,
		                                                              "time", 0.4f, "onComplete", "OnCheckMoveEnd", "onCompleteTarget", this.gameObject));
	}
	
	private void OnCheckMoveEnd()
	{
		RewardDialog.isWait = false;
	}
	
	public void StartBackgroundScale()
	{
		this.HideCheck();
		
		// The scaling is a component added by name with a 500 time space; StopBackgroundScale
		// removes it by the same name.
		SpriteScaleFade scaleFade = (SpriteScaleFade)background.gameObject.AddComponent("SpriteScaleFade");
		scaleFade.timeSpace = 500f;
	}
	
	
	private void StopBackgroundScale()
	{
		if(background.gameObject.GetComponent("SpriteScaleFade") != null)
		{
			DestroyObject(background.gameObject.GetComponent("SpriteScaleFade"));
		}
	}
	
	public void ShowCheck()
	{
		check.gameObject.SetActive(true);
		check.alpha = 1;
	}
	
	public void HideCheck()
	{
		check.gameObject.SetActive(false);
	}
	
	public void ShowGray()
	{
		this.HideCheck();
		GrayCtr.StartGray(this.gameObject);
	}
	
	public void StopGray()
	{
		GrayCtr.StopGray(this.gameObject);
	}
	
	public int Index
	{
		get
		{
			return this.index;
		}
	}
	
	public string Desc
	{
		get
		{
			return this.desc;
		}
	}
	
	public string Type
	{
		get
		{
			return this.type;
		}
	}
}
