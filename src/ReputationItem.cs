/*
 * Represents one row of the reputation list. SetData reads the level, salary and icon from a data
 * row, shows the itemCount label when the icon name is in table, downloads the icon and then calls
 * UpdateData. UpdateData styles the row by comparing its level with the current reputation level.
 * OnClick keeps a single static selectedItem and raises the static itemSelected delegate, which
 * Reputation subscribes to.
 */
using UnityEngine;
using MelmeTor.Debug;
using MelmeTor.File;
using MelmeTor.Tcp;
using MelmeTor.BitConverter;
using MelmeTor.ZLib;
using MelmeTor.Http;
using System;
using System.Collections.Generic;
using MelmeTor.Tools;
using Logic;
using static Logic.Operation;

public class ReputationItem : MonoBehaviour {
    public UILabel itemCount;
    public UnityEngine.GameObject selected;
    public UILabel levelLabel;
    public UITexture icon;
    public UILabel money;
    public UILabel moneyLabel;
    public UISprite bg;
    public UISprite specialBg;
    public int level;
    int salary;
    /// <summary>
    /// Shared by every instance, so only the last clicked item shows its selected marker.
    /// </summary>
    public static ReputationItem selectedItem;
    public delegate void ItemSelected(int level);
    public static ItemSelected itemSelected;
	
	void Awake(){
		Scheduler.Call( ()=>{
        selected.gameObject.SetActive(false);
		});
	}

    public void SetData(IRow data)
    {
        level = data.Query<int>("level");
        salary = data.Query<int>("salary");
        string icon_name = data.Query<string>("icon");
        if (table.Contains(icon_name))
        {
            itemCount.gameObject.SetActive(true);
            itemCount.MakePixelPerfect();
        }
        else
        {
            itemCount.gameObject.SetActive(false);
        }
        ResourceCtr.DownLoad(TextureLoader.GetItemIconTexture(icon_name), (UnityEngine.Object texture) =>
        {
            // Guards the download callback against a missing icon reference.
            if (icon != null)
            {
                icon.mainTexture = texture as Texture;
            }
        }, ResourceCtr.PRIORITY.NORMAL, 0);
        UpdateData();
    }

    /// <summary>
    /// Icon names for which the itemCount label is shown.
    /// </summary>
    static List<string> table = new List<string>() { "embattle_num", "skill_point" };

    /// <summary>
    /// Hides the previous item's marker before marking this one, then notifies any subscriber with
    /// this level.
    /// </summary>
    void OnClick()
    {
        if (selectedItem != null)
        {
            selectedItem.selected.gameObject.SetActive(false);
        }
        selectedItem = this;
        selected.gameObject.SetActive(true);
        if (itemSelected != null)
        {
            itemSelected(level);
        }
    }

    /// <summary>
    /// Example with current level 4: levels up to 5 use the normal colours, level 5 also shows
    /// specialBg, and level 6 and above are greyed with the other money label.
    /// </summary>
    public void UpdateData()
    {
        if (level <= Logic.ReputationM.GetReputationLevel() + 1)
        {
            levelLabel.text = level.ToString();
            money.text = "[b6ff83]" + salary.ToString();
            moneyLabel.text = "[b6ff83]" + L.ReputationItem_1;
            GrayItem(this, false);
            if (level == Logic.ReputationM.GetReputationLevel() + 1)
            {
                specialBg.gameObject.SetActive(true);
            }
            else
            {
                specialBg.gameObject.SetActive(false);
            }
        }
        else
        {
            levelLabel.text = "[8e8e8e]" + level.ToString();
            money.text = "[8e8e8e]" + salary.ToString();
            moneyLabel.text = "[8e8e8e]" + L.ReputationItem_2;
            GrayItem(this, true);
        }
    }
    /// <summary>
    /// 置灰头衔
    /// </summary>
    void GrayItem(ReputationItem item, bool isGray)
    {
        // Activates the item and tints every label, sprite and texture under it, including those
        // on the item itself, grey or white.
        item.gameObject.SetActive(true);
        UILabel[] labels = item.GetComponentsInChildren<UILabel>();
        UISprite[] sprites = item.GetComponentsInChildren<UISprite>();
        UITexture[] textures = item.GetComponentsInChildren<UITexture>();

        Color color = isGray ? Color.gray : Color.white;

        for (int i = 0; i < labels.Length; i++)
        {
            labels[i].color = color;
        }
        for (int i = 0; i < sprites.Length; i++)
        {
            sprites[i].color = color;
        }
        for (int i = 0; i < textures.Length; i++)
        {
            textures[i].color = color;
        }
    }
}
