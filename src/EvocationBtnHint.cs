using UnityEngine;

/// <summary>
/// 召唤按钮的提示：isShow 有提示（TransportHint 汇总）
/// </summary>
public class EvocationBtnHint : MonoBehaviour
{
    public static bool isShow;
}
