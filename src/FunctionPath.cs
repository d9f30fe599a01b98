using UnityEngine;

/// <summary>
/// 菜单按钮要打开的界面（prefab 名）
/// </summary>
public class FunctionPath : MonoBehaviour
{
    /// <summary>
    /// Public so each button object can carry its own prefab name.
    /// </summary>
    public string path;
}
