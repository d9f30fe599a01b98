using UnityEngine;

/// <summary>
/// 神秘商店按钮的提示：isShow 有提示（TransportHint 汇总），activityIsShow 活动商店已看过，
/// oldVipLevel 上次看VIP商店时的VIP等级（比它高就有新的VIP商品）
/// </summary>
public class MysticalShopHint : MonoBehaviour
{
    public static bool isShow;
    public static bool activityIsShow;
    public static int oldVipLevel;
}
