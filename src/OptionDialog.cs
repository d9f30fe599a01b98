using System;
using UnityEngine;
using Logic.LPC;

/// <summary>
/// 两个选项的对话框：para 给出标题（title）、说明（desc）、各按钮的文字（lblBtn1、lblBtn2）和价钱（lblMoney1、lblMoney2）
/// </summary>
public class OptionDialog : MonoBehaviour
{
    public UILabel lblTitle;
    public UILabel lblDesc;
    public UILabel lblBtn1;
    public UILabel lblBtn2;
    public UILabel lblMoney1;
    public UILabel lblMoney2;
    public CButton btn1;
    public CButton btn2;
    public CButton btnClose;
    Action option1, option2, close;

    public static void ShowDialog(LPCValue para, Action option1, Action option2, Action close = null)
    {
        GameObject prefab = ResourceLoader<GameObject, DefaultParser>.RawObject("prefabs/dialog/OptionDialog");
        GameObject parent = GameObject.Find("Model");
        if (prefab == null || parent == null)
            return;
        OptionDialog dlg = GameObjectLoader.Instantiate(prefab, parent.transform).GetComponent<OptionDialog>();
        dlg.option1 = option1;
        dlg.option2 = option2;
        dlg.close = close;
        dlg.Set(dlg.lblTitle, para, "title");
        dlg.Set(dlg.lblDesc, para, "desc");
        dlg.Set(dlg.lblBtn1, para, "lblBtn1");
        dlg.Set(dlg.lblBtn2, para, "lblBtn2");
        dlg.Set(dlg.lblMoney1, para, "lblMoney1");
        dlg.Set(dlg.lblMoney2, para, "lblMoney2");
        dlg.btn1.ClickHandler += delegate(GameObject sender) { dlg.Choose(dlg.option1); };
        dlg.btn2.ClickHandler += delegate(GameObject sender) { dlg.Choose(dlg.option2); };
        dlg.btnClose.ClickHandler += delegate(GameObject sender) { dlg.Choose(dlg.close); };
    }

    void Set(UILabel label, LPCValue para, string key)
    {
        if (label != null && para.AsMapping.ContainsKey(key))
            label.text = para.AsMapping[key].IsString ? para.AsMapping[key].AsString : para.AsMapping[key].AsInt.ToString();
    }

    void Choose(Action action)
    {
        Destroy(gameObject);
        if (action != null)
            action();
    }
}
