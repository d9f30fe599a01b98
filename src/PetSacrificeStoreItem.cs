/*
 * Extends the store slot so it can also show a recruited creature, tracked in rPet and petID.
 * Owned creatures keep the base click and are draggable. Recruited ones become the selection in
 * PetSacrificeUI when clicked, so PetStore.singleton must be a PetSacrificeUI.
 */
using UnityEngine;

/// <summary>
/// 献祭界面仓库里的一格：自己的生灵（可拖到上下两格）或可招募来献祭的生灵（点了选中），带献祭/升级标记
/// </summary>
public class PetSacrificeStoreItem : PetStoreItem
{
    public UISprite SacrificeIcon;
    public UISprite UpgradeIcon;
    public RecruitedPet rPet;
    public int petID;

    public override void SetPet(string petRid)
    {
        rPet = null;
        petID = 0;
        // Recruited state is cleared first, so a reused slot clicks as an owned creature.
        base.SetPet(petRid);
        U3DUtil.Get<UIDragItem>(gameObject).canDrag = !string.IsNullOrEmpty(rid);
    }

    public override void SetPet(RecruitedPet pet)
    {
        rid = string.Empty;
        rPet = pet;
        petID = pet.ID;
        gameObject.SetActive(true);
        U3DUtil.Get<UIDragItem>(gameObject).canDrag = false;
        ResourceCtr.DownLoad(TextureLoader.GetMonsterIconbyClassId(pet.PetClassID), icon);
        nameLabel.text = ColorLPC.GetNGUIColor(pet.petType) + pet.Name;
        levelLabel.text = pet.level.ToString();
        fighter.SetActive(false);
        // Highlighted when it matches the creature the sacrifice UI already has selected, so
        // paging keeps the mark.
        SetSelected((PetStore.singleton as PetSacrificeUI).selectedPetID == petID);
    }

    protected override void OnClick()
    {
        if (rPet == null)
        {
            base.OnClick();
            return;
        }
        if (selectedItem != null)
            selectedItem.SetSelected(false);
        selectedItem = this;
        SetSelected(true);
        (PetStore.singleton as PetSacrificeUI).SetSelected(rPet);
    }
}
