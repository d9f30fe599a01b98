/*
 * ShowFlag records the treasure kind and activates the flag, while Disappear destroys the whole
 * object instead of hiding it.
 */
using UnityEngine;

/// <summary>
/// 副本房间里的宝箱旗子：ShowFlag 按宝物种类（InstanceM.TreasureType 的值）显示，开宝后 Disappear
/// </summary>
public class InstanceFlag : MonoBehaviour
{
    public int treasure;

    public void ShowFlag(int treasure)
    {
        this.treasure = treasure;
        gameObject.SetActive(true);
    }

    public void Disappear()
    {
        Destroy(gameObject);
    }
}
