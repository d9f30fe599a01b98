using UnityEngine;

/// <summary>
/// 场景里玩家的模型：记着是哪个玩家
/// </summary>
public class UserGO : MonoBehaviour
{
    public string rid;
}
