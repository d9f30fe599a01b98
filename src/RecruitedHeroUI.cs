/*
 * Show opens a full-screen prefab and builds the UI in its callback under FullScreenHardPoint. The
 * name comes from mapping petID to a class ID and then to a monster name. The recruit button sends
 * CmdRecruitPet with petID, and return shows the world map.
 */
using UnityEngine;
using Logic;

/// <summary>
/// 野外探险完成后的宠物招募界面：显示这只宠物（ios_pet 的 id）和它的特长，canRecruit 时可以招募；返回回到世界地图
/// </summary>
public class RecruitedHeroUI : MonoBehaviour
{
    public UILabel nameLabel;
    public GameObject recruitBtn;
    public GameObject returnBtn;
    public RecruitedHeroDesc desc;

    public static void Show(int petID, bool canRecruit)
    {
        FullScreenUICtr.Open("prefabs/PetRecruit/RecruitedHeroUI", delegate(GameObject prefab)
        {
            RecruitedHeroUI ui = GameObjectLoader.Instantiate(prefab, FullScreenHardPoint.instance.transform).GetComponent<RecruitedHeroUI>();
            ui.nameLabel.text = AttribM.GetMonsterName(PetRecruitM.GetClassID(petID));
            ui.desc.SetRecruitedHeroDesc(petID);
            // Only visibility depends on canRecruit; the recruit click handler is attached in both
            // cases.
            ui.recruitBtn.SetActive(canRecruit);
            ui.recruitBtn.GetComponent<CButton>().ClickHandler += delegate { Operation.CmdRecruitPet.Go(petID); };
            ui.returnBtn.GetComponent<CButton>().ClickHandler += delegate { WorldMapControl.Show(); };
        });
    }
}
