using UnityEngine;

/// <summary>
/// 钱庄按钮的提示：isShow 有提示（TransportHint 汇总）
/// </summary>
public class BankBtnHint : MonoBehaviour
{
    public static bool isShow;
}
