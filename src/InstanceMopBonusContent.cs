/*
 * Shows one bonus entry as an icon and an amount label, both taken from an LPCMapping passed to
 * SetBonus. The "bonus_type" value picks the icon name, which is downloaded through ResourceCtr
 * and applied when it arrives. The amount is shortened by a region-dependent unit.
 */
using UnityEngine;

public class InstanceMopBonusContent : MonoBehaviour {

    public UITexture icon;
    public UILabel label;

    /// <summary>
    /// Kept so setTexture can read "pos" and "amount" from the same mapping.
    /// </summary>
    private Logic.LPC.LPCMapping bonus;

    public void SetBonus(Logic.LPC.LPCMapping map)
    {
        bonus = map;
        string type = bonus["bonus_type"].AsString;
        setTexture(type);
    }

    private void setTexture(string type)
    {
        string festType = string.Empty;
        switch (type)
        {
            case "ac_ins_chip":
                festType = string.Empty;
                // For this type the icon depends on the current festival: Christmas gives
                // christmas_chip, while National Day, Labour Day, Spring Day and Anniversary give
                // national_chip. Any other festival leaves festType empty.
                if (Logic.ActivityM.curFestivalType == Logic.ActivityM.FestivalType.NationalDay)
                {
                    festType = "national_chip";
                }               
				
				if (Logic.ActivityM.curFestivalType == Logic.ActivityM.FestivalType.LabourDay)
				{
					festType = "national_chip";
				}
				else if (Logic.ActivityM.curFestivalType == Logic.ActivityM.FestivalType.SpringDay)
				{
					festType = "national_chip";
				}
				else if (Logic.ActivityM.curFestivalType == Logic.ActivityM.FestivalType.ChristmasDay)
				{
					festType = "christmas_chip";
				}
				else if (Logic.ActivityM.curFestivalType == Logic.ActivityM.FestivalType.Anniversary)
				{
					festType = "national_chip";
				}
				
				ResourceCtr.DownLoad(TextureLoader.GetItemIconTexture(festType), (texture) =>
				{
					// The download finishes later, so the icon may already be gone when the
					// callback runs.
					if(icon != null)
					{
						icon.mainTexture = texture as Texture;
					}
				});
                break;
			case "weekend_chip":
				ResourceCtr.DownLoad(TextureLoader.GetItemIconTexture("national_chip"), (texture) =>
				                     {
					if(icon != null)
					{
						icon.mainTexture = texture as Texture;
					}
				});
				break;
			case "totem":
                // The totem icon name is built by appending pos, e.g. pos "2" gives "totem2".
                string pos = bonus["pos"].AsString;
				ResourceCtr.DownLoad(TextureLoader.GetItemIconTexture("totem" + pos), (texture) =>
                {
                    if (icon != null)
                    {
                        icon.mainTexture = texture as Texture;
                    }
                });
                break;

            default:
                ResourceCtr.DownLoad(TextureLoader.GetItemIconTexture(type), (texture) =>
                {
                    if (icon != null)
                    {
                        icon.mainTexture = texture as Texture;
                    }
                });
                break;
        }

        // A missing or zero amount clears the label.
        if (bonus["amount"] != null && bonus["amount"].AsInt != 0)
        {
            int num = bonus["amount"].AsInt;
            if (Logic.GameUtil.IsInternational())
            {
                // Integer division truncates. For example, 25300 becomes "25K" in the
                // international build and "2W" otherwise. The bracketed hex is an NGUI colour tag.
                label.text = (num < 1000) ? "[ffc75a]" + num.ToString() : "[ffc75a]" + (bonus["amount"].AsInt / 1000).ToString() + "K";
            }else
            {
                label.text = (num < 10000) ? "[ffc75a]" + num.ToString() : "[ffc75a]" + (bonus["amount"].AsInt / 10000).ToString() + "W";
            }
        }
        else
        {
            label.text = string.Empty;
        }
    }
}
