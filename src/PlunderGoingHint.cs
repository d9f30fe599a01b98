using UnityEngine;

/// <summary>
/// 劫掠进行中的提示：isShow 有提示（WorldMapHomeHint 汇总）；劫掠、集结不在任何文件里（没有命令、消息、表、界面），没有谁设它
/// </summary>
public class PlunderGoingHint : MonoBehaviour
{
    public static bool isShow;

    public bool isConditionOk()
    {
        return isShow;
    }
}
