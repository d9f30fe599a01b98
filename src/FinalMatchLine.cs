/*
 * Draws one bracket connector. SetResult with 0 hides both halves and sets one point sprite; a
 * negative value lights the left half and a positive value the right half, both with the other
 * point sprite.
 */
using UnityEngine;

public class FinalMatchLine : MonoBehaviour
{
    private GameObject leftLine;
    private GameObject rightLine;
    private UISprite point;
    
    /// <summary>
    /// Requires the children Left, Right and Point to exist.
    /// </summary>
    private void Awake()
    {
        leftLine = U3DUtil.FindChild(gameObject, "Left");
        rightLine = U3DUtil.FindChild(gameObject, "Right");
        point = U3DUtil.FindChild(gameObject, "Point").GetComponent<UISprite>();
    }
    
    public void SetResult(int result)
    {
        if (result == 0)
        {
            point.spriteName = "维护";
            leftLine.SetActive(false);
            rightLine.SetActive(false);
        }
        else if (result < 0)
        {
            point.spriteName = "空闲";
            leftLine.SetActive(true);
            rightLine.SetActive(false);
        }
        else
        {
            point.spriteName = "空闲";
            leftLine.SetActive(false);
            rightLine.SetActive(true);
        }
    }
}
