/*
 * Fills the description label from the pet config row with the given id, prefixed with an NGUI
 * colour tag; an unknown id leaves the label unchanged.
 */
using UnityEngine;
using Logic;

public class RecruitedHeroDesc : MonoBehaviour {

    public UILabel heroName;
    public UILabel heroDesc;

	// Use this for initialization
	void Start () {
        heroName.text = L.RecruitedHeroDesc_1;
	}

    public void SetRecruitedHeroDesc(int petID) {
        IRow item = GameConfig_ios_pet.instance.FindByKey("id", petID);

        if (item != null) {
            this.heroDesc.text = "[ffc75a]" + item.Query<string>("special_desc");
        }
    }
}
