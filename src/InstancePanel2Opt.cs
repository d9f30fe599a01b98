/*
 * Fills in the chapter title and shows the mask over the option when the chapter has no treasure
 * rounds.
 */
using UnityEngine;

/// <summary>
/// 副本面板的宝藏选项：章节里能挖宝的关卡
/// </summary>
public class InstancePanel2Opt : MonoBehaviour
{
    public UISprite mask;
    public UILabel title;

    public void Init(string chapterCn, int[] roundIndexes)
    {
        if (title != null)
            title.text = chapterCn;
        if (mask != null)
            mask.gameObject.SetActive(roundIndexes.Length == 0);
    }
}
