using UnityEngine;

/// <summary>
/// Facebook 登录。Facebook 的SDK不在这里（stubs/SDK 的 FB 没有人登录），登录不会成功
/// </summary>
public class FaceBookSupport : MonoBehaviour
{
    public void FaceBookLogin()
    {
        if (!FB.IsLoggedIn)
            App.log.To("FaceBookSupport.cs", "Facebook login: no Facebook SDK");
    }
}
