/*
 * Fills a fixed ten-row duel leaderboard from DuelM.topInfo. Awake clones the row template ten
 * times, attaches a DuelTopItem to each, sets the header labels, wires the close button and loads
 * the player's portrait. SetData then runs on Awake and on every enable. It gives each row its
 * entry, or null past the end of the array, and a rank under which rows sharing step, win and lose
 * counts share a rank.
 */
using UnityEngine;
using System.Collections.Generic;
using Logic;
using Logic.LPC;

public class DuelTop : MonoBehaviour
{
    /// <summary>
    /// 显示轮次
    /// </summary>
    public UILabel roundLabel;
    /// <summary>
    /// 显示胜负信息
    /// </summary>
    public UILabel resultLabel;
    /// <summary>
    /// 显示排名信息
    /// </summary>
    public UILabel rankLabel;
    public GameObject itemPrefab;
    public GameObject closeBtn;

    public UITexture icon;

    private List<GameObject> items = new List<GameObject>();

    void Awake()
    {
        // These ten clones are the only rows, and SetData indexes them 0 to 9, so entries beyond
        // the tenth are never shown.
        for (int i = 0; i < 10; i++)
        {
            GameObject item = GameObjectLoader.InstantiateLayer(itemPrefab, itemPrefab.transform.parent);
            item.name = "item" + i;
            item.SetActive(true);
            item.AddComponent<DuelTopItem>();
            items.Add(item);
        }

        roundLabel.text = string.Format(L.DuelTop_1, Logic.DuelM.GetDeulStep());
        rankLabel.text = string.Format(L.DuelTop_2);

        itemPrefab.transform.parent.GetComponent<UIGrid>().Reposition();

        SetData();
        closeBtn.GetComponent<CButton>().ClickHandler += (GameObject sender) =>
        {
            gameObject.SetActive(false);
        };

        ResourceCtr.DownLoad(TextureLoader.GetMyPortraitIcon(), (UnityEngine.Object ob) =>
        {
            // Checks that the icon still exists before assigning the texture, since the download
            // callback can fire after the object is gone.
            if (icon != null)
                icon.mainTexture = ob as Texture;
        });
    }

    void OnEnable()
    {
        SetData();
    }

    public void SetData()
    {
        LPCValue v = Logic.DuelM.topInfo;
        if (v == null || !v.IsArray)
            return;
        // Competition ranking: minRank is the rank of the current tie group and step counts the
        // rows in it. For rows (3,5,1), (3,5,1), (2,4,2) the ranks come out 1, 1, 3. Row 0 takes
        // 0+1. Row 1 matches, so step rises to 2 and the rank stays 1. Row 2 differs, so the rank
        // jumps to 1+2.
        int minRank = 0;
        int step = 1;
        for (int i = 0; i < 10; i++)
        {
            LPCValue data = null;
            if (i < v.AsArray.Count)
                data = v.AsArray[i];

            GameObject item = items[i];
            if (i > 0 && data != null)
            {
                LPCValue otherData = v.AsArray[i - 1];
                if (otherData.AsMapping["step"].AsInt != data.AsMapping["step"].AsInt
                    || otherData.AsMapping["win"].AsInt != data.AsMapping["win"].AsInt
                    || otherData.AsMapping["lose"].AsInt != data.AsMapping["lose"].AsInt)
                {
                    minRank += step;
                    step = 1;
                }
                else
                {
                    step++;
                }
            }
            else
            {
                minRank += step;
                step = 1;
            }
            item.GetComponent<DuelTopItem>().SetData(data, minRank);
        }
    }
}
