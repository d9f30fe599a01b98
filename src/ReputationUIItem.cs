/*
 * One level slot on the reputation screen. ReputationUI.ShowPage assigns it a level through
 * SetRepLevel, which loads that level's icon and styles the slot as locked or reached by comparing
 * it with the player's level. A static selectedItem keeps one slot selected across all slots, and
 * selecting a slot shows that level's info in ReputationUI.singleton's info panel.
 */
using UnityEngine;
using Logic;

public class ReputationUIItem : MonoBehaviour
{
    private UILabel levelLabel;
    private UITexture icon;
    private GameObject selectOb;
    private UISprite groundIcon;

    public int level;
    public static ReputationUIItem selectedItem;

    void Awake()
    {
        levelLabel = transform.FindChild("Level").GetComponent<UILabel>();
        icon = transform.FindChild("Icon").GetComponent<UITexture>();
        selectOb = transform.FindChild("Selected").gameObject;
        groundIcon = transform.FindChild("GroundIcon").GetComponent<UISprite>();
    }

    public void SetRepLevel(int lv)
    {
        level = lv;

        int myLevel = ReputationM.GetReputationLevel();
        string iconName = ReputationM.GetReputationIcon(level);
        icon.gameObject.SetActive(false);
        // The callback compares the captured lv with level, so a late download for a slot that has
        // since been given another level is ignored; locked icons are scaled to 57 by 57 after
        // MakePixelPerfect.
        ResourceCtr.DownLoad(TextureLoader.GetItemIconTexture(iconName),
            delegate(Object texture)
            {
                if (icon != null && lv == level)
                {
                    icon.mainTexture = texture as Texture;
                    icon.gameObject.SetActive(true);
                    icon.MakePixelPerfect();
                    if (level > myLevel)
                    {
                        icon.transform.localScale = new Vector3(57, 57, 1);
                    }
                }
            }
            , ResourceCtr.PRIORITY.NORMAL
        );
        levelLabel.text = string.Format(L.ReputationUIItem_1, level);
        groundIcon.alpha = 1f;
        // Levels above the player's get a grey label and half-alpha icons; reached levels get the
        // active frame and ShowEffect(null).
        if (level > myLevel)
        {
            levelLabel.color = new Color(0.6f, 0.6f, 0.6f, 1);
            groundIcon.spriteName = "图标底";
            icon.alpha = 0.5f;
        }
        else
        {
            levelLabel.color = new Color(1, 1, 1, 1);
            groundIcon.spriteName = "激活底框";
            icon.alpha = 1f;
            EffectHintTool.Get(gameObject).ShowEffect(null);
        }
    }

    void OnClick()
    {
        SoundPlay.Play("ef_btn_011");
        SetSelected(true);
    }

    /// <summary>
    /// Deselects the previous item first; this needs ReputationUI.singleton and its infoPanel to be
    /// set.
    /// </summary>
    public void SetSelected(bool selected)
    {
        if (selected)
        {
            if (selectedItem != null)
            {
                selectedItem.SetSelected(false);
            }
            selectedItem = this;
            ReputationUI.singleton.infoPanel.UpdateText(ReputationM.GetReputationInfo(level));
        }
        selectOb.SetActive(selected);
    }
}
