/*
 * Guide arrow whose Dir setter stores the side and mirrors the arrow by scale: x is -1 for right
 * sides and y is -1 for upper ones, so RightUp gives (-1, -1, 1).
 */
using UnityEngine;

/// <summary>
/// 新手引导的指示箭头（prefabs/MainMenu/ui_Guide、ui_Guide1），Dir 是箭头在目标的哪一侧
/// </summary>
public class GuideUI : MonoBehaviour
{
    public enum DIRS
    {
        LeftDown,
        RightDown,
        LeftUP,
        RightUp,
    }

    public GameObject arrow;
    DIRS dir = DIRS.LeftDown;

    public DIRS Dir
    {
        get { return dir; }
        set
        {
            dir = value;
            // 箭头图按左下画：在右侧的左右翻转，在上方的上下翻转
            bool right = dir == DIRS.RightDown || dir == DIRS.RightUp;
            bool up = dir == DIRS.LeftUP || dir == DIRS.RightUp;
            arrow.transform.localScale = new Vector3(right ? -1f : 1f, up ? -1f : 1f, 1f);
        }
    }
}
