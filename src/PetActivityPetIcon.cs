/*
 * Holds one entry of the pet list: its icon widgets, its skill IDs and levels, and a Monster built
 * from its config row. SetPetData reads the row, fills two parallel skill lists from the
 * init_skills mapping, and nests pet info and base stats into a mapping that the Monster
 * constructor takes. The owning list reads PetID, petSkillList, petSkillLvList and monster after
 * that call.
 */
using Logic;
using Logic.LPC;
using UnityEngine;
using System.Collections.Generic;

public class PetActivityPetIcon : MonoBehaviour
{
    public UITexture icon;
    public UISprite slectedOb;
    public int PetID;
    public Logic.Monster monster;
    /// <summary>
    /// Parallel lists: petSkillLvList[i] is the level of petSkillList[i].
    /// </summary>
    public List<int> petSkillList = new List<int>();
    public List<int> petSkillLvList = new List<int>();


    public void SetPetData(int id)
    {
        PetID = id;
        IRow temp;
        temp = GameConfig_ios_pet.instance.FindByKey("id", id);

        // When the widgets are not assigned in the inspector, they are found by child name.
        if (icon == null)
        {
            icon = U3DUtil.FindChild(gameObject, "头像").GetComponent<UITexture>();
        }
        if (slectedOb == null)
        {
            slectedOb = U3DUtil.FindChild(gameObject, "选中遮罩").GetComponent<UISprite>();
        }


        // Cleared first so calling SetPetData again does not append to the previous pet's skills.
        petSkillList.Clear();
        petSkillLvList.Clear();
        foreach(int key in LPCRestoreString.RestoreFromString(temp.Query<string>("init_skills")).AsMapping.Keys)
        {
            petSkillList.Add(key);
        }
        for(int i = 0;i<petSkillList.Count;i++)
        {
            int skillId= petSkillList[i];
            // Looks each level up by skill ID in the same parsed mapping, so each level lines up
            // with its ID.
            int skillLevel= LPCRestoreString.RestoreFromString(temp.Query<string>("init_skills")).AsMapping[skillId].AsInt;
            petSkillLvList.Add(skillLevel);
        }

        IRow iPet = GameConfig_ios_pet.instance.FindByKey ("id", this.PetID);
        // The built structure is dbase holding id, the four stats and pet_info, and pet_info
        // holding class_id, id, rtimes, skills and lineage.
        LPCValue lpcPetInfo = LPCValueFactory.CreateMapping ();
        lpcPetInfo.AsMapping.Add ("class_id", LPCValueFactory.Create (iPet.Query<int> ("class_id")));
        lpcPetInfo.AsMapping.Add ("id", LPCValueFactory.Create (iPet.Query<int> ("id")));
        lpcPetInfo.AsMapping.Add ("rtimes", LPCValueFactory.Create (iPet.Query<int> ("rtimes")));

        LPCValue lpcSkillInfo = LPCValueFactory.CreateMapping ();
        for (int i = 0; i < petSkillList.Count; i ++)
        {
            lpcSkillInfo.AsMapping.Add (petSkillList[i], LPCValueFactory.Create (petSkillLvList[i]));
        }
        lpcPetInfo.AsMapping.Add ("skills", lpcSkillInfo);
        lpcPetInfo.AsMapping.Add ("lineage", LPCRestoreString.RestoreFromString(temp.Query<string>("lineage")));

        LPCValue lpcDBase = LPCValueFactory.CreateMapping ();
        lpcDBase.AsMapping.Add ("id", LPCValueFactory.Create (iPet.Query<int> ("id")));
        lpcDBase.AsMapping.Add ("pet_info", lpcPetInfo);
        lpcDBase.AsMapping.Add ("dex", LPCValueFactory.Create (iPet.Query<int> ("dex")));
        lpcDBase.AsMapping.Add ("int", LPCValueFactory.Create (iPet.Query<int> ("int")));
        lpcDBase.AsMapping.Add ("vit", LPCValueFactory.Create (iPet.Query<int> ("vit")));
        lpcDBase.AsMapping.Add ("str", LPCValueFactory.Create (iPet.Query<int> ("str")));

        LPCValue rlopcRoot = LPCValueFactory.CreateMapping ();
        rlopcRoot.AsMapping.Add ("dbase", lpcDBase);
        monster = new Monster (rlopcRoot.AsMapping);
        // The pet's level is copied from the current user's level.
        monster.Set("level", ME.user.Query("level"));

        // The icon downloads asynchronously; the callback skips a missing texture or an icon
        // widget that has since been destroyed.
        ResourceCtr.DownLoad(TextureLoader.GetMonsterIconbyClassId(PetRecruitM.GetClassID(id)), texture =>
        {
            if (texture == null || icon == null)
                return;

            icon.mainTexture = texture as Texture;
        }, ResourceCtr.PRIORITY.NORMAL);
    }
}
