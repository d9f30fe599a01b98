using UnityEngine;

/// <summary>
/// 副本地图预制件上的样式：用哪个图集
/// </summary>
public class InstanceStyle : MonoBehaviour
{
    public string atlas;
}
