/*
 * A skill-book slot on the expansion screen: it shows a skill book icon and, when clicked, becomes
 * the single selected book and asks SkillBookExpand to describe it. An id of 0 marks the slot as
 * empty and makes clicks do nothing.
 */
using UnityEngine;
using Logic;
using System;

public class SkillBookExpandItem : MonoBehaviour
{
    private UITexture icon;
    private GameObject selectedOb;

    public static SkillBookExpandItem selectedItem;

    public int skillId;

    private void Awake()
    {
        Scheduler.Call(new Scheduler.SafeCallFunc(() =>
        {
            icon = U3DUtil.FindChildDeep(gameObject, "Icon").GetComponent<UITexture>();
            selectedOb = U3DUtil.FindChildDeep(gameObject, "Selected");

        }));
    }

    private void OnClick()
    {
        if (skillId == 0)
            return;

        SetSelected(true);

        SoundPlay.Play("ef_btn_011", false, false, SoundPlay.SoundPlayMode.INTERRUPT);
    }

    /// <summary>
    /// Deselects the previously selected book first, so at most one is marked. The screen is
    /// notified on both select and deselect.
    /// </summary>
    public void SetSelected(bool selected)
    {
        if (selected)
        {
            if (null != selectedItem)
            {
                selectedItem.SetSelected(false);
            }

            selectedItem = this;
        }

        selectedOb.SetActive(selected);

        SkillBookExpand.singleton.SelectBookEvent(skillId);
    }

    public void SetData(int id)
    {
        skillId = id;
        if (skillId == 0)
        {
            return;
        }

        var iconName = SkillM.GetSkillBookIcon(skillId);

        // The download callback checks the id still matches, so an icon that arrives after the
        // slot was given another skill is dropped.
        ResourceCtr.DownLoad(TextureLoader.GetItemIconTexture(iconName), delegate(UnityEngine.Object ob)
        {
            if (id == skillId && null != icon)
            {
                icon.GetComponent<UITexture>().mainTexture = ob as Texture;
            }
        }
        , ResourceCtr.PRIORITY.NORMAL, 0);
    }
}
