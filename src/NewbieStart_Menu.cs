/*
 * Builds client-side guide dialog entries with CreateMenu and plays them in order with Play. The
 * coroutine writes each entry to current_menu/parsed, asks MenuFactory to show it, and waits until
 * MenuFactory.dialog is null before moving on. IsPlaying stays true until the last entry closes.
 */
using System.Collections;
using UnityEngine;
using Logic;
using Logic.LPC;

/// <summary>
/// 新手引导中客户端自己的对话：一段段放进当前菜单，用对话框依次显示，点下一页才换下一段
/// </summary>
public class NewbieStart_Menu : MonoBehaviour
{
    public bool IsPlaying { get; private set; }

    // icon 说话者的半身像（怪物编号，0 不显示），name 说话者，soundId 见 newbie_talk_sound
    public static LPCValue CreateMenu(string content, string tip, int icon, string name, int soundId = 0)
    {
        LPCValue menu = LPCValueFactory.CreateMapping();
        menu.AsMapping["content"] = LPCValueFactory.Create(content);
        menu.AsMapping["tip"] = LPCValueFactory.Create(tip);
        // An icon key is only added for a positive icon, so 0 leaves the portrait out.
        if (icon > 0)
        {
            menu.AsMapping["icon"] = LPCValueFactory.Create(icon);
        }
        menu.AsMapping["name"] = LPCValueFactory.Create(name);
        menu.AsMapping["sound_id"] = LPCValueFactory.Create(soundId);
        LPCValue close = LPCValueFactory.CreateMapping();
        close.AsMapping["type"] = LPCValueFactory.Create("close");
        // Each entry gets a single close item.
        LPCValue items = LPCValueFactory.CreateArray();
        items.AsArray.Add(close);
        menu.AsMapping["items"] = items;
        return menu;
    }

    public void Play(LPCValue[] menus)
    {
        IsPlaying = true;
        Coroutine.DispatchService(_Play(menus), gameObject, null, string.Empty);
    }

    IEnumerator _Play(LPCValue[] menus)
    {
        foreach (LPCValue menu in menus)
        {
            ME.dbase.Set("current_menu/parsed", menu);
            MenuFactory.ShowMenu();
            while (MenuFactory.dialog != null)
            {
                yield return null;
            }
        }
        // With an empty array, IsPlaying goes false as soon as the coroutine first runs.
        IsPlaying = false;
    }
}
