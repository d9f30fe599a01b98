/*
 * Shows the player and the carried pets as icons, and keeps selectedRid pointing at one of them.
 * Awake selects the player and subscribes to baggage carry changes, and OnDestroy unsubscribes.
 * Refresh rebuilds the icons and falls back to the player when the selected pet is gone.
 * PetsChanged then calls SelectRid, so playerSelected subscribers hear about the forced change.
 * Icons call back through the static singleton.
 */
using System.Collections.Generic;
using UnityEngine;
using Logic;

/// <summary>
/// 选人条：玩家自己和出战的宠物（背包第2页），点一个就选中它
/// </summary>
public class PlayerSelector : MonoBehaviour
{
    public delegate void PlayerSelectedHandler(string rid);

    // 随关卡销毁后仍指着它（同Unity，与null比较为真）：同一帧销毁的界面在OnDestroy里还能解除挂钩
    public static PlayerSelector singleton;
    public const int LINE_SIZE = 4; // 一行四个（BaggageUI：第5个起在第二行）

    public GameObject iconPrefab;
    public List<PlayerSelectorIcon> playerIcons = new List<PlayerSelectorIcon>();
    public string selectedRid;
    public PlayerSelectedHandler playerSelected;

    void Awake()
    {
        singleton = this;
        selectedRid = ME.GetRid(); // 还没显示过也是选着玩家（每日任务打开背包时不显示选人条就读它）
        // 宠物页变了（招到、离开），重建；选中的宠物离开了就改选玩家（趁它还在，界面好放开它）；
        // 藏着时也跟着：每日任务35不显示选人条就读它
        if (ME.user != null)
            ME.user.baggage.eventCarryChange += PetsChanged;
    }

    void OnDestroy()
    {
        if (ME.user != null)
            ME.user.baggage.eventCarryChange -= PetsChanged;
    }

    void PetsChanged(string[] poses)
    {
        // Positions are strings such as "2-…"; changes on other pages leave the icons and the
        // selection untouched.
        if (!System.Array.Exists(poses, pos => pos.StartsWith("2-")))
            return;
        string rid = selectedRid;
        Refresh();
        // Refresh only writes the field. Calling SelectRid raises playerSelected, so listeners
        // learn that the removed pet was replaced by the player.
        if (rid != selectedRid)
            SelectRid(selectedRid);
    }

    // 按玩家和宠物重建图标
    void Refresh()
    {
        foreach (PlayerSelectorIcon icon in playerIcons)
            if (icon != null)
                Destroy(icon.gameObject);
        playerIcons.Clear();
        if (ME.user == null)
            return;
        // The player always comes first, so the player's icon is index 0 and the pets follow in
        // the order of the page 2 collection.
        List<string> rids = new List<string> { ME.user.GetRid() };
        foreach (Property pet in ME.user.baggage.GetPageCarry(2).Values)
            rids.Add(pet.GetRid());
        foreach (string rid in rids)
        {
            // Without a prefab a bare GameObject is created, so the icon component must come from
            // U3DUtil.Get.
            GameObject go = iconPrefab != null ? GameObjectLoader.Instantiate(iconPrefab, transform) : new GameObject("icon");
            go.transform.parent = transform;
            PlayerSelectorIcon icon = U3DUtil.Get<PlayerSelectorIcon>(go);
            icon.rid = rid;
            playerIcons.Add(icon);
        }
        // This covers a pet that left and an empty selection, and resets to the player's rid
        // without raising playerSelected.
        if (!rids.Contains(selectedRid))
            selectedRid = ME.user.GetRid();
    }

    public void Show()
    {
        gameObject.SetActive(true);
        Refresh();
    }

    public void ShowWithEffect()
    {
        Show();
        EffectHintTool.Get(gameObject).ShowEffect();
    }

    public void Hide()
    {
        gameObject.SetActive(false);
    }

    void ShowLine(int line)
    {
        Show();
        for (int i = 0; i < playerIcons.Count; i++)
            playerIcons[i].gameObject.SetActive(i / LINE_SIZE == line);
    }

    public void ShowFirstLine()
    {
        ShowLine(0);
    }

    public void ShowSecondLine()
    {
        ShowLine(1);
    }

    public void SelectRid(string rid)
    {
        selectedRid = rid;
        // The rid is stored even when nobody listens.
        if (playerSelected != null)
            playerSelected(rid);
    }
}
