using UnityEngine;

/// <summary>
/// 镜头震动：震动时 IsPlaying 为真，镜头（InstanceFollowCtr）不跟随目标
/// </summary>
public class InstanceShakeCtr : MonoBehaviour
{
    public bool IsPlaying;
}
