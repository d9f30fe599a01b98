/*
 * Switches the skill book screen between three tabs: shop, lottery and expand. Each button handler
 * turns on its own "Clicked" highlight and content object and turns off the other two. The
 * scheduled call in Awake sets the static instance, adds the background prefab under this object,
 * wires the three button handlers and opens the shop tab first.
 */
using UnityEngine;
using Logic;

public class SkillBookUI : MonoBehaviour
{
	public GameObject     skillShopBtn;    // 技能商店按钮
	public GameObject     skillLotteryBtn; // 技能抽奖按钮
	public GameObject     skillExpandBtn;  // 技能扩展按钮
	public GameObject     skillShop;       // 技能商店界面
	public GameObject     skillLottery;    // 技能抽奖界面
	public GameObject     skillExpand;     // 技能扩展界面

	/// <summary>
	/// Set inside the scheduled call in Awake, together with the handler wiring.
	/// </summary>
	public static SkillBookUI instance;
    void Awake()
    {
        Scheduler.Call(() =>
        {
		instance = this;
		
		GameObject bg = ResourceLoader<GameObject, DefaultParser>.RawObject("prefabs/Background");
		GameObjectLoader.InstantiateLayer(bg, this.transform);
		
		skillShopBtn.GetComponent<CButton>().ClickHandler += this.SkillShopBtnClicked;
		skillLotteryBtn.GetComponent<CButton>().ClickHandler += this.SkillLotteryBtnClicked;
		skillExpandBtn.GetComponent<CButton>().ClickHandler += this.SkillExpandBtnClicked;
		// The handlers ignore sender, so passing null opens the shop tab as the default.
		SkillShopBtnClicked(null);
        });
    }
	
	// 技能商店界面
	private void SkillShopBtnClicked(GameObject sender)
	{
		U3DUtil.FindChild(skillShopBtn, "Clicked").SetActive(true);
		U3DUtil.FindChild(skillLotteryBtn, "Clicked").SetActive(false);
		U3DUtil.FindChild(skillExpandBtn, "Clicked").SetActive(false);

		skillShop.SetActive(true);
		skillLottery.SetActive(false);
		skillExpand.SetActive(false);
	}
	
	// 技能抽奖界面
	private void SkillLotteryBtnClicked(GameObject sender)
	{
		U3DUtil.FindChild(skillShopBtn, "Clicked").SetActive(false);
		U3DUtil.FindChild(skillLotteryBtn, "Clicked").SetActive(true);
		U3DUtil.FindChild(skillExpandBtn, "Clicked").SetActive(false);

		skillLottery.SetActive(true);
		skillShop.SetActive(false);
		skillExpand.SetActive(false);
		
		// Only the lottery tab asks SkillBookShop to refresh its books, and only when that
		// singleton exists.
		if (SkillBookShop.singleton != null)
		{
			SkillBookShop.singleton.AutoUpdateBooks();
		}
	}
	
	// 技能扩展界面
	private void SkillExpandBtnClicked(GameObject sender)
	{
		U3DUtil.FindChild(skillExpandBtn, "Clicked").SetActive(true);
		U3DUtil.FindChild(skillShopBtn, "Clicked").SetActive(false);		
		U3DUtil.FindChild(skillLotteryBtn, "Clicked").SetActive(false);
		
		skillExpand.SetActive(true);
		skillShop.SetActive(false);		
		skillLottery.SetActive(false);
	}
	
}
