/*
 * Chooses the global UI font from App.dynamicFont and pushes it onto UILabel components in the
 * scene. RefreshFont gives the new font to labels that have no font or that use youyuan18 or
 * font_dynamic, and leaves labels with any other font as they are.
 */
using UnityEngine;
using System;

/// <summary>
/// 字体切换UI对象
/// </summary>
public class FontSwitchCtr : MonoBehaviour
{
    public static void SwitchFont()
    {
        if (App.dynamicFont)
        {
            App.uiFont = (Resources.Load("font/font_dynamic") as GameObject).GetComponent<UIFont>();
        }
        else
        {
            App.uiFont = (Resources.Load("font/font_yahei") as GameObject).GetComponent<UIFont>();
        }

        RefreshFont();
    }

    public static void RefreshFont()
    {
        // Only GameObjects that FindObjectsOfType returns are visited, and each one is checked for
        // a UILabel.
        foreach (UnityEngine.Object @object in UnityEngine.Object.FindObjectsOfType(typeof(GameObject)))
        {
            GameObject gameObject = @object as GameObject;
            if (gameObject == null)
            {
                continue;
            }
            UILabel component = gameObject.GetComponent<UILabel>();
            if (component == null)
            {
                continue;
            }
            if (component.font == null)
            {
                component.font = App.uiFont;
            }
            else if (!("youyuan18".Equals(component.font.name) || "font_dynamic".Equals(component.font.name)))
            {
                continue;
            }
            component.font = App.uiFont;
        }
    }
}
