/*
 * All slots share the static selectedItem, so only one shows the selected mark. A click moves that
 * mark and tells PetStore.singleton which rid was chosen.
 */
using UnityEngine;
using Logic;

/// <summary>
/// 生灵仓库里的一格：生灵的头像、名字和等级，出战的有标记；点了选中它
/// </summary>
public class PetStoreItem : MonoBehaviour
{
    public static PetStoreItem selectedItem;

    public UITexture icon;
    public UILabel nameLabel;
    public UILabel levelLabel;
    public GameObject selected;
    public GameObject fighter;
    public string rid = string.Empty;

    public virtual void SetPet(string petRid)
    {
        rid = petRid;
        Property pet = Rid.FindObjectByRid(rid);
        // A rid that resolves to nothing hides the slot, and the selection mark is always cleared
        // for ShowPets to restore.
        gameObject.SetActive(pet != null);
        SetSelected(false);
        if (pet == null)
            return;
        ResourceCtr.DownLoad(TextureLoader.GetMonsterIconbyClassId(pet.GetClassID()), icon);
        nameLabel.text = ColorLPC.GetNGUIColor(pet.Query<int>("color")) + pet.GetName();
        levelLabel.text = pet.Query<int>("level").ToString();
        // The fighter mark shows when PetM reports this creature as deployed.
        fighter.SetActive(PetM.IsFighter(rid));
    }

    // 招募来的生灵（还不是自己的）
    public virtual void SetPet(RecruitedPet pet)
    {
    }

    public void SetSelected(bool isSelected)
    {
        selected.SetActive(isSelected);
    }

    protected virtual void OnClick()
    {
        // Empty slots ignore clicks.
        if (string.IsNullOrEmpty(rid))
            return;
        if (selectedItem != null)
            selectedItem.SetSelected(false);
        selectedItem = this;
        SetSelected(true);
        PetStore.singleton.PlayerSelected(rid);
    }
}
