/*
 * On Escape, with no menu dialog or message dialog open, asks for confirmation. On yes, it ends
 * the TalkingData session, calls Chartboost.BackPressed and quits.
 */
using UnityEngine;

/// <summary>
/// 登录界面转义键控制
/// </summary>
public class LoginEscCtr : MonoBehaviour
{
    /// <summary>
    /// 转义键
    /// </summary>
    void Update()
    {
        //二级菜单、Loding界面不能推出
        if (Input.GetKeyDown(KeyCode.Escape) && MenuFactory.dialog == null && MessageM.dialog == null)
        {
            MenuFactory.ShowBoolDialog(L.LoginEscCtr_1, string.Empty, delegate(GameObject dialog)
            {
                // Exceptions from OnEnd are swallowed so the quit still goes ahead.
                try
                {
                    TalkingDataGA.OnEnd();
                }
                catch
                {
                }
                Chartboost.BackPressed();
                Application.Quit();
            });
        }
    }
}
