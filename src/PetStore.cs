/*
 * Base for creature store screens, with virtual hooks for Awake, Start, selection and buttons.
 * InitMaxPage loads the rids from PetM and sizes the pages by slot count, and ShowPets fills the
 * slots for one page. A click from PetStoreItem reaches PlayerSelected, which records selectedRid
 * and shows info and buttons. Once InitPets subscribes, changes to carried items recompute the
 * pages and redraw.
 */
using System.Collections.Generic;
using UnityEngine;
using Logic;

/// <summary>
/// 生灵仓库界面的基类：一页页列出自己的生灵（背包的生灵页），点一只选中它，显示信息和按钮；
/// 成长、献祭、评级、招魂各界面从它派生
/// </summary>
public class PetStore : MonoBehaviour
{
    public static PetStore singleton;

    protected ScrollInfoPanel infoPanel;
    public Texture returnBtn;
    public Texture refineBtn;

    public List<PetStoreItem> pets = new List<PetStoreItem>();
    public CButton pageUp;
    public CButton pageDown;
    public UILabel pageLabel;
    public UILabel spLabel;
    public UILabel bspLabel;
    public UILabel gspLabel;

    public string selectedRid = string.Empty;
    protected int pageNum = 0;
    protected int MAX_PAGE = 1;
    List<string> petRids = new List<string>();

    void Awake()
    {
        InitOnAwake();
    }

    void Start()
    {
        InitOnStart();
    }

    void OnDestroy()
    {
        // ClearOnDestroy runs first so derived classes can release their own hooks; singleton is
        // cleared only if it still points here.
        ClearOnDestroy();
        ME.user.baggage.eventCarryChange -= CarryChanged;
        if (singleton == this)
            singleton = null;
    }

    protected virtual void InitOnAwake() { }

    protected virtual void InitOnStart() { }

    // 派生界面登记的阵形、魂值和物品回调
    protected virtual void ClearOnDestroy()
    {
        ME.user.baggage.eventCarryChange -= CarryChanged;
        // Triggers are named by instance ID plus formation or sp, so derived screens must register
        // under the same names for them to be removed.
        ME.user.dbase.RemoveTriggerField(gameObject.GetInstanceID().ToString() + "formation");
        ME.user.dbase.RemoveTriggerField(gameObject.GetInstanceID().ToString() + "sp");
    }

    protected virtual void ShowButtons() { }

    protected void InitMaxPage()
    {
        petRids = PetM.GetPetsRid();
        // Example: 23 creatures over 8 slots give 3 pages, and none still gives 1. pageNum is
        // pulled back to the last page when the list shrinks.
        MAX_PAGE = Mathf.Max(Mathf.CeilToInt(petRids.Count * 1f / pets.Count), 1);
        if (pageNum >= MAX_PAGE)
            pageNum = MAX_PAGE - 1;
    }

    // 生灵页有变化时重新列出
    protected void InitPets()
    {
        ME.user.baggage.eventCarryChange += CarryChanged;
    }

    // 显示第 page 页的生灵
    protected void ShowPets(int page)
    {
        if (PetStoreItem.selectedItem != null)
            PetStoreItem.selectedItem.SetSelected(false);
        for (int i = 0; i < pets.Count; i++)
        {
            // Page 1 with 8 slots shows rids 8 to 15; slots past the end get an empty rid, which
            // hides them.
            int index = page * pets.Count + i;
            pets[i].SetPet(index < petRids.Count ? petRids[index] : string.Empty);
            // Reselects the slot holding selectedRid, so the selection survives paging and
            // refreshes.
            if (pets[i].rid == selectedRid && !string.IsNullOrEmpty(selectedRid))
            {
                PetStoreItem.selectedItem = pets[i];
                pets[i].SetSelected(true);
            }
        }
        // Shown one-based, e.g. 1/3 for page 0.
        pageLabel.text = string.Format("{0}/{1}", page + 1, MAX_PAGE);
    }

    // 生灵的名字、等级和成长
    protected void ShowPetInfo(string rid)
    {
        Property pet = Rid.FindObjectByRid(rid);
        if (pet == null)
        {
            infoPanel.Clear();
            return;
        }
        infoPanel.UpdateText(new List<string>() {
            ColorLPC.GetNGUIColor(pet.Query<int>("color")) + pet.GetName(),
            "Lv." + pet.Query<int>("level"),
            L.PetGrowth_6 + " " + pet.QueryAttrib("growth_point")
        });
    }

    // 点了一只生灵
    public virtual void PlayerSelected(string rid)
    {
        // Stored before SelectedRole so overrides can read it.
        selectedRid = rid;
        SelectedRole(rid);
    }

    protected virtual void SelectedRole(string rid)
    {
        ShowPetInfo(rid);
        ShowButtons();
    }

    // 生灵页有变化
    protected virtual void CarryChanged(string[] pos)
    {
        InitMaxPage();
        ShowPets(pageNum);
    }

    // 出战阵形变了
    protected void UpdateData(object para, object[] list)
    {
        ShowPets(pageNum);
    }

    protected virtual void UpdateSp(object para, object[] list)
    {
        spLabel.text = "[d9d9d9]" + ME.user.QueryAttrib("sp");
        bspLabel.text = "[46bfb8]" + ME.user.QueryAttrib("bsp");
        gspLabel.text = "[ffc75a]" + ME.user.QueryAttrib("gsp");
    }

    // 精炼按钮：没有文件说精炼做什么（没有命令也没有界面）
    protected void PetRefine()
    {
    }
}
