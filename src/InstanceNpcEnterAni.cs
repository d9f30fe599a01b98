using UnityEngine;

/// <summary>
/// 副本地图上怪物出场的动作；战斗结束播放死亡动作的怪物不要它
/// </summary>
public class InstanceNpcEnterAni : MonoBehaviour
{
}
