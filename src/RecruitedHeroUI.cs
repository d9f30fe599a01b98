using UnityEngine;

/// <summary>
/// 野外探险完成后的宠物招募界面：显示这只宠物，canRecruit 时可以招募
/// </summary>
public class RecruitedHeroUI : MonoBehaviour
{
    public UILabel nameLabel;
    public GameObject recruitBtn;

    public static void Show(int classId, bool canRecruit)
    {
        FullScreenUICtr.Open("prefabs/PetRecruit/RecruitedHeroUI", delegate(GameObject prefab)
        {
            RecruitedHeroUI ui = GameObjectLoader.Instantiate(prefab, FullScreenHardPoint.instance.transform).GetComponent<RecruitedHeroUI>();
            ui.nameLabel.text = Logic.AttribM.GetMonsterName(classId);
            ui.recruitBtn.SetActive(canRecruit);
        });
    }
}
