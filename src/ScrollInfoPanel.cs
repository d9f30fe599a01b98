/*
 * Drives a panel that is built at runtime: text goes to a UIScrollTextList, attribute rows to one
 * UIGrid and buttons to another. Buttons are tracked in a list, and a button's position in it is
 * the index passed to the click callback and to every button method. DestroyButton leaves a null
 * slot so later indices keep their meaning. Each button has an icon child and a cost child, which
 * the cost methods find by name.
 */
using System.Collections.Generic;
using UnityEngine;
using Logic;

/// <summary>
/// 信息面板：上面是滚动的说明文字和玩家的若干属性，下面一排按钮（编号从0开始，0常是返回），按钮可带花费
/// </summary>
public class ScrollInfoPanel : MonoBehaviour
{
    public delegate void ButtonClickCallBack(int index);

    public UIScrollTextList scrollText;
    public UIGrid attribGrid;
    public UIGrid buttonGrid;

    List<GameObject> buttons = new List<GameObject>();

    public void UpdateText(string text)
    {
        scrollText.UpdateText(text);
    }

    public void UpdateText(List<string> text)
    {
        scrollText.UpdateText(text);
    }

    // 在说明文字后面加一行
    public void AddString(string text)
    {
        scrollText.Add(text);
    }

    public void Clear()
    {
        scrollText.UpdateText(string.Empty);
    }

    // 显示玩家的一项属性，属性变了跟着变
    public void AddAttribInfo(string attrib, Texture icon)
    {
        // The row object is named after the attribute.
        GameObject item = new GameObject(attrib);
        item.transform.parent = attribGrid.transform;
        item.AddComponent<UITexture>().mainTexture = icon;
        GameObject value = new GameObject("Label");
        value.transform.parent = item.transform;
        UILabel label = value.AddComponent<UILabel>();
        // With no user the label reads 0 and no trigger is registered, so that label never
        // updates.
        label.text = ME.user == null ? "0" : ME.user.QueryAttrib(attrib).ToString();
        attribGrid.repositionNow = true;
        if (ME.user == null) return;
        Dbase dbase = ME.user.dbase;
        // The trigger name includes the label's instance id, so several attribute rows can
        // register without colliding.
        string name = "ScrollInfoPanel" + label.GetInstanceID();
        dbase.RegisterTriggerField(name, new string[] { attrib }, delegate(object para, object[] list)
        {
            // Once the label has been destroyed, the trigger removes itself on the next change of
            // the attribute.
            if (label == null) dbase.RemoveTriggerField(name);
            else label.text = ME.user.QueryAttrib(attrib).ToString();
        });
    }

    public void ClearAttrib()
    {
        // Destroys the attribute rows; the trigger of each destroyed label stays registered until
        // it next fires.
        foreach (Transform t in attribGrid.transform) Destroy(t.gameObject);
    }

    public GameObject AddButton(Texture icon, ButtonClickCallBack callback, string sound = "ef_btn_001")
    {
        // The button is named with its future index, which is buttons.Count before the add.
        GameObject btn = new GameObject(buttons.Count.ToString());
        btn.transform.parent = buttonGrid.transform;
        GameObject image = new GameObject("icon");
        image.transform.parent = btn.transform;
        image.AddComponent<UITexture>().mainTexture = icon;
        GameObject label = new GameObject("cost");
        label.transform.parent = btn.transform;
        label.AddComponent<UILabel>();
        buttons.Add(btn);
        btn.AddComponent<CButton>().ClickHandler += delegate(GameObject sender)
        {
            // A gray button ignores clicks, playing no sound and skipping the callback.
            if (GrayCtr.IsGray(sender)) return;
            SoundPlay.Play(sound, false, false, SoundPlay.SoundPlayMode.INTERRUPT);
            // The index is looked up in the list at click time rather than captured when the
            // button is created.
            callback(GetButtonIndex(sender));
        };
        buttonGrid.repositionNow = true;
        return btn;
    }

    public GameObject GetButton(int index)
    {
        return isExsitButton(index) ? buttons[index] : null;
    }

    public int GetButtonIndex(GameObject btn)
    {
        return buttons.IndexOf(btn);
    }

    public bool isExsitButton(int index)
    {
        return index >= 0 && index < buttons.Count && buttons[index] != null;
    }

    public string GetButtonTextureName(int index)
    {
        // Requires an existing button at index, because GetButton returns null otherwise.
        Texture tex = GetButton(index).transform.FindChild("icon").GetComponent<UITexture>().mainTexture;
        return tex == null ? string.Empty : tex.name;
    }

    // effect：可用时加上提示光效
    public void EnableButton(int index, bool enable, bool effect = true)
    {
        GameObject btn = GetButton(index);
        if (btn == null) return;
        // Disabling grays the button and removes its hint effect; enabling with effect false
        // leaves any effect already attached.
        GrayCtr.SetGrayType(btn, !enable);
        if (enable && effect) EffectHintTool.Get(btn).AttachEffect("EffectPrefabs/ef_ui_008_1", btn.transform);
        else if (!enable) EffectHintTool.Destroy(btn);
    }

    public void ShowButton(int index, bool show)
    {
        // A hidden button keeps its slot and its index.
        if (isExsitButton(index)) buttons[index].SetActive(show);
        buttonGrid.repositionNow = true;
    }

    public void SetButtonString(int index, string text)
    {
        if (isExsitButton(index)) U3DUtil.FindChild(buttons[index], "cost").GetComponent<UILabel>().text = text; // 隐藏着的按钮也能改
    }

    public void SetButtonCost(int index, int cost, Texture icon)
    {
        if (!isExsitButton(index)) return;
        // The label shows the number, and the UITexture on the same cost child shows the currency
        // icon.
        SetButtonString(index, cost.ToString());
        U3DUtil.Get<UITexture>(U3DUtil.FindChild(buttons[index], "cost")).mainTexture = icon;
    }

    public void SetButtonShowFree(int index)
    {
        // Clears the icon first, then writes the free text into the same label.
        ClearButtonCost(index);
        SetButtonString(index, L.ScrollInfoPanel_1);
    }

    // 没有花费：数目和图标都去掉
    public void ClearButtonCost(int index)
    {
        SetButtonString(index, string.Empty);
        if (isExsitButton(index)) U3DUtil.Get<UITexture>(U3DUtil.FindChild(buttons[index], "cost")).mainTexture = null;
    }

    public void ClearButton()
    {
        // Null slots left by DestroyButton are skipped, and the list is emptied so new buttons
        // start again at index 0.
        foreach (GameObject btn in buttons) if (btn != null) Destroy(btn);
        buttons.Clear();
    }

    // 去掉第 index 个及以后的按钮，前面的不变
    public void ClearButton(int index)
    {
        // Removes from the end so earlier indices stay valid. Index 0 removes every button, and an
        // index at or beyond Count removes nothing.
        while (buttons.Count > index)
        {
            if (buttons[buttons.Count - 1] != null) Destroy(buttons[buttons.Count - 1]);
            buttons.RemoveAt(buttons.Count - 1);
        }
        buttonGrid.repositionNow = true;
    }

    // 按钮位置空出，后面按钮的编号不变
    public void DestroyButton(int index)
    {
        if (!isExsitButton(index)) return;
        Destroy(buttons[index]);
        // The slot becomes null instead of being removed, so isExsitButton reports false for it
        // and later buttons keep their index.
        buttons[index] = null;
        buttonGrid.repositionNow = true;
    }
}
