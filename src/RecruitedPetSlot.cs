/*
 * Holds one RecruitedPet and shows its colored name, icon, recruited mark and gray state. A click
 * broadcasts this slot as selected and writes the pet's text to the info panel. Recruit and
 * refresh events reach every slot, but only RecruitedPetSlots.curSlot acts on them.
 */
using UnityEngine;

/// <summary>
/// 招募界面的一个宠物槽：宠物的头像和名字，点了选中它；选中的槽响应招募、刷新按钮
/// </summary>
public class RecruitedPetSlot : MonoBehaviour
{
    public UITexture icon;
    public UILabel nameLabel;
    public UISprite mask;           // 选中遮罩
    public GameObject recruited;    // 已招募的标记

    RecruitedPet pet;

    public RecruitedPet Pet { get { return pet; } }

    /// <summary>
    /// An empty slot reports 0.
    /// </summary>
    public int SlotId { get { return pet == null ? 0 : pet.ID; } }

    public void FillTheSlot(RecruitedPet pet)
    {
        this.pet = pet;
        // The color prefix comes from petType, so the name renders in its quality color.
        nameLabel.text = ColorLPC.GetNGUIColor(pet.petType) + pet.Name;
        ResourceCtr.DownLoad(TextureLoader.GetMonsterIconbyClassId(pet.PetClassID), icon);
        SetPetRecruitedIcon();
        GraySlot();
    }

    public void ResetSlot()
    {
        // After a reset, clicks are ignored and SlotId is 0. The icon texture and the gray state
        // are left as they were.
        pet = null;
        nameLabel.text = string.Empty;
        recruited.SetActive(false);
        mask.gameObject.SetActive(false);
    }

    public void ResetSlotSize()
    {
        mask.gameObject.SetActive(false);
    }

    // 服务器没给资料的宠物（还不能招募）置灰
    public void GraySlot()
    {
        // Reads pet.isInvalid, so it is only called after a pet has been assigned.
        RecruitedPetUI.MakeGray(gameObject, pet.isInvalid);
    }

    public void SetPetRecruitedIcon()
    {
        recruited.SetActive(pet.IsRecruitedPet());
    }

    void OnClick()
    {
        OnClickHandler();
    }

    public void OnClickHandler()
    {
        if (pet == null)
            return;
        UIRoot.Broadcast(RecruitedPetUI.OnPetSelectedEvent, this);
        // An invalid pet shows how to unlock it; a valid one shows its recruit description.
        RecruitedPetUI.infoPanel.UpdateText(pet.isInvalid ? pet.GetPetRecruitCond() : pet.GetPetRecruitDes());
    }

    void OnRecruitedPetEventHandler(RecruitedPetUI sender)
    {
        // All slots receive the event, and the curSlot check limits the action to the selected
        // one.
        if (RecruitedPetSlots.curSlot == this)
            pet.RecruitThePet();
    }

    void OnRefreshPetEventHandler(RecruitedPetUI sender)
    {
        // Refreshes with argument 0.
        if (RecruitedPetSlots.curSlot == this)
            pet.RefreshThePet(0);
    }
}
