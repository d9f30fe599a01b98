/*
 * Shows a jigsaw suit's name and collection progress from JigsawM, and skips a label that is not
 * assigned. ShowActivityJigsaw stores the activity type before filling the labels, and the close
 * button destroys the whole UI object.
 */
using UnityEngine;
using Logic;

/// <summary>
/// 拼图界面：一套拼图的名字和收集进度
/// </summary>
public class JigsawUI : MonoBehaviour
{
    public UILabel nameLabel;
    public UILabel progressLabel;
    public JigsawActivityType activityType;
    public GameObject closeBtn;

    void Awake()
    {
        // 关掉回到打开它的界面
        closeBtn.GetComponent<CButton>().ClickHandler += delegate { Destroy(gameObject); };
    }

    public void InitGrid(int suitID)
    {
        if (nameLabel != null)
            nameLabel.text = JigsawM.GetJigsawName(suitID);
        if (progressLabel != null)
            progressLabel.text = JigsawM.GetJigsawProgress(suitID);
    }

    public void ShowActivityJigsaw(JigsawActivityType type, int suitID)
    {
        activityType = type;
        InitGrid(suitID);
    }
}
