/*
 * Displays one leaderboard row. Awake looks up the five child labels by name, and SetData either
 * blanks them all for a null entry or writes rank, name, level, win/lose and step from the entry's
 * mapping.
 */
using UnityEngine;

public class DuelTopItem : MonoBehaviour
{
    public UILabel rankLabel;
    public UILabel LevelLabel;
    public UILabel nameLabel;
    public UILabel result;
    public UILabel stepLabel;

    void Awake()
    {
        rankLabel = U3DUtil.FindChild(gameObject, "Rank").GetComponent<UILabel>();
        LevelLabel = U3DUtil.FindChild(gameObject, "Level").GetComponent<UILabel>();
        nameLabel = U3DUtil.FindChild(gameObject, "Name").GetComponent<UILabel>();
        result = U3DUtil.FindChild(gameObject, "Result").GetComponent<UILabel>();
        stepLabel = U3DUtil.FindChild(gameObject, "Step").GetComponent<UILabel>();
    }

    public void SetData(Logic.LPC.LPCValue v, int rank)
    {
        if (v == null)
        {
            rankLabel.text = string.Empty;
            nameLabel.text = string.Empty;
            LevelLabel.text = string.Empty;
            result.text = string.Empty;
            stepLabel.text = string.Empty;
            return;
        }
        string color = string.Empty;
        // The player's own row is found by comparing the entry's rid with ME.GetRid(). Only that
        // row gets the NGUI color tag before its name; entries without a rid stay uncolored.
        if (v.AsMapping.ContainsKey("rid") && v.AsMapping["rid"].AsString == Logic.ME.GetRid())
            color = "[ffc75a]";
        rankLabel.text = rank.ToString();
        nameLabel.text = color + v.AsMapping["name"].AsString;
        LevelLabel.text = string.Format(L.DuelTop_3, v.AsMapping["level"].AsInt);
        result.text = string.Format(L.DuelTop_4, "[b6ff83]", v.AsMapping["win"].AsInt,"[ffc75a]", v.AsMapping["lose"].AsInt);
        // The stored step is shown plus one, so a step of 2 is displayed as 3.
        stepLabel.text = string.Format(L.DuelTop_5, v.AsMapping["step"].AsInt + 1);
    }
}
