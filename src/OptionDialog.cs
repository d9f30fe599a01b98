/*
 * Opens a two-choice dialog from a prefab under the scene object named Model and fills its labels
 * from para. Each button runs its action through Choose, which destroys the dialog before calling
 * the action. Buttons greyed out when the dialog opens ignore clicks.
 */
using System;
using UnityEngine;
using Logic.LPC;

/// <summary>
/// 两个选项的对话框：para 给出标题（title）、说明（desc）、各按钮的文字（lblBtn1、lblBtn2）、价钱（lblMoney1、lblMoney2）、
/// 剩余次数（lblTimes1、lblTimes2）和能否按（enableBtn1、enableBtn2，0 置灰）
/// </summary>
public class OptionDialog : MonoBehaviour
{
    public UILabel lblTitle;
    public UILabel lblDesc;
    public UILabel lblBtn1;
    public UILabel lblBtn2;
    public UILabel lblMoney1;
    public UILabel lblMoney2;
    public UILabel lblTimes1;
    public UILabel lblTimes2;
    public CButton btn1;
    public CButton btn2;
    public CButton btnClose;
    Action option1, option2, close;

    public static void ShowDialog(LPCValue para, Action option1, Action option2, Action close = null)
    {
        GameObject prefab = ResourceLoader<GameObject, DefaultParser>.RawObject("prefabs/dialog/OptionDialog");
        GameObject parent = GameObject.Find("Model");
        // With no prefab or no Model object, the dialog is skipped and none of the actions will
        // run.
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
        dlg.Set(dlg.lblTimes1, para, "lblTimes1");
        dlg.Set(dlg.lblTimes2, para, "lblTimes2");
        // Only an explicit 0 greys a button; a missing key leaves it usable. Example: enableBtn1 =
        // 0 greys button 1 and drops its clicks.
        GrayCtr.SetGrayType(dlg.btn1.gameObject, para.AsMapping.ContainsKey("enableBtn1") && para.AsMapping["enableBtn1"].AsInt == 0);
        GrayCtr.SetGrayType(dlg.btn2.gameObject, para.AsMapping.ContainsKey("enableBtn2") && para.AsMapping["enableBtn2"].AsInt == 0);
        dlg.btn1.ClickHandler += delegate(GameObject sender) { if (!GrayCtr.IsGray(sender)) dlg.Choose(dlg.option1); };
        dlg.btn2.ClickHandler += delegate(GameObject sender) { if (!GrayCtr.IsGray(sender)) dlg.Choose(dlg.option2); };
        // close may be null, in which case the button only removes the dialog.
        dlg.btnClose.ClickHandler += delegate(GameObject sender) { dlg.Choose(dlg.close); };
    }

    void Set(UILabel label, LPCValue para, string key)
    {
        // A missing key or unassigned label keeps the prefab's text; non-string values are shown
        // as integers.
        if (label != null && para.AsMapping.ContainsKey(key))
            label.text = para.AsMapping[key].IsString ? para.AsMapping[key].AsString : para.AsMapping[key].AsInt.ToString();
    }

    void Choose(Action action)
    {
        // Destroy is requested before the action runs, so the dialog is closed even if the action
        // throws.
        Destroy(gameObject);
        if (action != null)
            action();
    }
}
