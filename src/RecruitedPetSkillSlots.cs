/*
 * Start binds the gift and lineage slots once. Redraw tears down the previous skill slots, resets
 * both fixed slots to their empty textures, and then builds one slot per skill for the pet held by
 * the given slot. Every click writes a description into RecruitedPetUI.infoPanel, read from
 * whichever pet the last Redraw stored.
 */
using System.Collections.Generic;
using UnityEngine;
using Logic;

/// <summary>
/// 招募界面选中宠物的技能格：技能、天赋和传承，点了在信息栏显示它的说明
/// </summary>
public class RecruitedPetSkillSlots : MonoBehaviour
{
    public UIGrid skillGrid;
    public GameObject activePrefab;
    public GameObject notActivePrefab;
    public RecruitedPetSkillSlot giftSlot;
    public RecruitedPetSkillSlot lineageSlot;
    public Texture empty;
    public Texture giftEmpty;

    List<GameObject> skills = new List<GameObject>();
    RecruitedPet pet;

    void Start()
    {
        // The handlers read the pet field at click time, so they follow later Redraw calls without
        // being re-added.
        giftSlot.ClickHandler += delegate(GameObject sender) {
            if (pet != null) RecruitedPetUI.infoPanel.UpdateText(pet.GetPetGiftDesc());
        };
        lineageSlot.ClickHandler += delegate(GameObject sender) {
            if (pet != null && pet.PetLineage > 0) RecruitedPetUI.infoPanel.UpdateText(pet.GetPetLinegaeDesc());
        };
    }

    public void Redraw(RecruitedPetSlot slot)
    {
        pet = slot.Pet;
        // DestroyImmediate removes the children now. Unity's Destroy waits until the end of the
        // frame, so skillGrid.Reposition below would still lay out the old slots.
        foreach (GameObject go in skills)
            DestroyImmediate(go);
        skills.Clear();
        lineageSlot.ClearSkillIcon(empty);
        giftSlot.ClearSkillIcon(giftEmpty);
        // An invalid pet keeps the empty gift and lineage textures and has no skill slots.
        if (pet == null || pet.isInvalid)
            return;

        giftSlot.SetGiftIcon(pet.PetClassID);
        if (pet.PetLineage > 0)
            lineageSlot.SetLineageIcon(pet.PetLineageIconId);
        for (int i = 0; i < pet.petSkillList.Count; i++)
        {
            int skillId = pet.petSkillList[i];
            GameObject go = GameObjectLoader.InstantiateLayer(SkillM.IsActiveSkill(skillId) ? activePrefab : notActivePrefab, skillGrid.transform);
            go.SetActive(true);
            RecruitedPetSkillSlot skillSlot = go.GetComponent<RecruitedPetSkillSlot>();
            skillSlot.SetSkillIcon(skillId);
            // petSkillLvList is read with the same index as petSkillList, so the two lists are
            // paired entry by entry.
            skillSlot.SetSkillLv(pet.petSkillLvList[i]);
            // skillId is a per-iteration local, so each slot's handler shows its own skill.
            skillSlot.ClickHandler += delegate(GameObject sender) {
                RecruitedPetUI.infoPanel.UpdateText(pet.GetPetSkillDesc(skillId));
            };
            skills.Add(go);
        }
        skillGrid.Reposition();
    }

    void OnPetSelectedEventHandler(RecruitedPetSlot sender)
    {
        Redraw(sender);
    }
}
