using UnityEngine;

/// <summary>
/// 宠物招募按钮的提示：isShow 有提示（TransportHint 汇总）
/// </summary>
public class PetRecruitBtnHint : MonoBehaviour
{
    public static bool isShow;
}
