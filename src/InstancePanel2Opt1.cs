using UnityEngine;

/// <summary>
/// 副本面板的活动副本选项
/// </summary>
public class InstancePanel2Opt1 : MonoBehaviour
{
}
