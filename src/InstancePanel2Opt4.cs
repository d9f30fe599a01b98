/*
 * Drives the three weekend box buttons of the current page. SetBtnIcon loads each button's closed
 * or open texture, depending on whether that box was already taken. SetBtnShine turns on a
 * TextureScaleFade only for boxes that can be claimed now.
 */
using UnityEngine;

/// <summary>
/// 周末副本一页的三个宝箱（第 InstancePanel2.curPage 页：宝箱 curPage*3+1 起）：能领的宝箱闪
/// </summary>
public class InstancePanel2Opt4 : MonoBehaviour
{
    public static int btnCount = 3;
    public static float initAlpha = 0.6f;
    public static float shineTimeSpan = 1f;
    public static float waitShineTimeSpan = 3f;

    public UITexture btn1;
    public UITexture btn2;
    public UITexture btn3;

    UITexture[] Buttons
    {
        get { return new UITexture[] { btn1, btn2, btn3 }; }
    }

    // 这一页第 i 个按钮的宝箱
    static int BoxId(int i)
    {
        // Page 0 covers boxes 1 to 3. On page 1, button 2 gives 1*3+2+1 = 6.
        return InstancePanel2.curPage * btnCount + i + 1;
    }

    // 宝箱打开过的用打开的图
    public void SetBtnIcon()
    {
        for (int i = 0; i < btnCount; i++)
        {
            UITexture btn = Buttons[i];
            if (btn == null)
                continue;
            int id = BoxId(i);
            ResourceCtr.DownLoad("Textures/Instance/Weekend_" + (i + 1) + (ActivitySceneM.HasGetWeekendBonus(id) ? "_open" : string.Empty), delegate(Object tex)
            {
                // The download is asynchronous, so the button may be gone when the texture
                // arrives.
                if (btn != null && tex != null)
                    btn.mainTexture = tex as Texture;
            });
        }
    }

    public void SetBtnShine()
    {
        for (int i = 0; i < btnCount; i++)
            if (Buttons[i] != null)
            {
                TextureScaleFade fade = U3DUtil.Get<TextureScaleFade>(Buttons[i].gameObject);
                fade.enabled = ActivitySceneM.CanGetBonusBox(BoxId(i));
                fade.timeSpace = shineTimeSpan;
            }
    }
}
