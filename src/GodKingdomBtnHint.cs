/*
 * A click clears the static isShowEffect flag and detaches the hint effect on this button through
 * EffectHintTool.
 */
using UnityEngine;

/// <summary>
/// 魔神界按钮上的引导光效：isShowEffect 时打开魔神界面先显示挑战说明
/// </summary>
public class GodKingdomBtnHint : MonoBehaviour
{
    public static bool isShowEffect;

    void OnClick()
    {
        isShowEffect = false;
        EffectHintTool.Get(gameObject).DetachEffect();
    }
}
