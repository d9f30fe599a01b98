/*
 * Marks every UIPanel under this object, inactive ones included, as static once in Start.
 */
using UnityEngine;

/// <summary>
/// 不动的界面：它下面的面板的控件都是静态的
/// </summary>
public class StaticPanelCtr : MonoBehaviour
{
    void Start()
    {
        foreach (UIPanel p in GetComponentsInChildren<UIPanel>(true))
        {
            p.widgetsAreStatic = true;
        }
    }
}
