/*
 * A sacrifice slot holds either an owned creature by rid or a recruited one as a RecruitedPet,
 * never both, because each SetPet overload clears the other field. Drops arrive through UIDragItem
 * and are offered first to OnDropEventHandler before the slot fills itself. Only owned creatures
 * can be dragged onward. ResetItem restores the empty texture saved in Awake.
 */
using UnityEngine;
using Logic;
using Logic.LPC;

/// <summary>
/// 献祭界面上下两格之一：拖进来的生灵（或选中的招募生灵），它的名字、等级和献祭后的成长
/// </summary>
public class PetSacrificeItem : MonoBehaviour
{
    public delegate bool DropHandler(string petRid);

    public UITexture icon;
    public UILabel nameLabel;
    public UILabel levelLabel;
    public UILabel growLabel;
    public string petRid = string.Empty;
    public RecruitedPet pet;
    public DropHandler OnDropEventHandler;
    public CButton.Click OnDropFinshEventHandler;

    Texture emptyTex;

    public string PetName
    {
        get
        {
            // A recruited pet's name wins; otherwise the rid is resolved, giving empty text when
            // it no longer exists.
            if (pet != null)
                return pet.Name;
            Property ob = Rid.FindObjectByRid(petRid);
            return ob == null ? string.Empty : ob.GetName();
        }
    }

    void Awake()
    {
        emptyTex = icon.mainTexture;
        U3DUtil.Get<UIDragItem>(gameObject).dropItemEvent += OnDropItem;
        // Starts undraggable, since an empty slot has nothing to drag.
        EnableDrag(false);
    }

    // 仓库里的生灵或另一格拖到这里
    void OnDropItem(GameObject item, GameObject sender)
    {
        PetStoreItem storeItem = item.GetComponent<PetStoreItem>();
        PetSacrificeItem other = item.GetComponent<PetSacrificeItem>();
        string rid = storeItem != null ? storeItem.rid : (other != null ? other.petRid : string.Empty);
        if (string.IsNullOrEmpty(rid))
            return;
        // A handler returning true has dealt with the drop itself, so the slot isn't filled; the
        // finish callback runs either way.
        if (OnDropEventHandler == null || !OnDropEventHandler(rid))
            SetPet(rid);
        if (OnDropFinshEventHandler != null)
            OnDropFinshEventHandler(gameObject);
    }

    public void SetPet(string rid)
    {
        Property ob = Rid.FindObjectByRid(rid);
        if (ob == null)
        {
            // An unknown rid empties the slot rather than showing stale data.
            ResetItem();
            return;
        }
        petRid = rid;
        pet = null;
        ResourceCtr.DownLoad(TextureLoader.GetMonsterIconbyClassId(ob.GetClassID()), icon);
        nameLabel.text = ColorLPC.GetNGUIColor(ob.Query<int>("color")) + ob.GetName();
        levelLabel.text = ob.Query<int>("level").ToString();
        EnableDrag(true);
    }

    public void SetPet(RecruitedPet recruited)
    {
        petRid = string.Empty;
        pet = recruited;
        ResourceCtr.DownLoad(TextureLoader.GetMonsterIconbyClassId(pet.PetClassID), icon);
        nameLabel.text = ColorLPC.GetNGUIColor(pet.petType) + pet.Name;
        levelLabel.text = pet.level.ToString();
        EnableDrag(false);
    }

    public void ResetItem()
    {
        petRid = string.Empty;
        pet = null;
        icon.mainTexture = emptyTex;
        nameLabel.text = string.Empty;
        levelLabel.text = string.Empty;
        SetGrowValue(null);
        EnableDrag(false);
    }

    // 献祭完成，重新显示升级后的生灵
    public void UpgradPet()
    {
        // Re-reading the same rid picks up the new level and icon after the sacrifice.
        SetPet(petRid);
        SetGrowValue(null);
    }

    public void EnableDrag(bool enable)
    {
        U3DUtil.Get<UIDragItem>(gameObject).canDrag = enable;
    }

    // 献祭后获得的成长
    public void SetGrowValue(LPCValue v)
    {
        // Expects a mapping with growth; growth 12 shows as "+12", and null clears the label.
        growLabel.text = v == null ? string.Empty : "+" + v.AsMapping["growth"].AsInt;
    }
}
