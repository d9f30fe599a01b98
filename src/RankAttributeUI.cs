/*
 * Awake publishes the instance and wires the close button to destroy it. Init fills the labels
 * from the server mapping.
 */
using UnityEngine;
using Logic.LPC;

/// <summary>
/// 排行榜里看一个玩家的属性和装备（服务器给的 target_info）
/// </summary>
public class RankAttributeUI : MonoBehaviour
{
    public static RankAttributeUI singleton;
    public UILabel nameLabel;
    public UILabel levelLabel;
    public GameObject closeBtn;

    void Awake()
    {
        singleton = this;
        // 关掉回到下面的排行榜
        closeBtn.GetComponent<CButton>().ClickHandler += delegate { Destroy(gameObject); };
    }

    void OnDestroy()
    {
        // Only clears the field if no newer instance has replaced it.
        if (singleton == this)
            singleton = null;
    }

    public void Init(LPCValue data)
    {
        // Missing keys fall back to an empty name and to level 0.
        nameLabel.text = Logic.Dbase.ExpressQuery("target_info/name", data.AsMapping, string.Empty);
        levelLabel.text = Logic.Dbase.ExpressQuery("target_info/level", data.AsMapping, 0).ToString();
    }
}
