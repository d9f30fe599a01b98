/*
 * Drives a button's Cost, Money and Times child widgets from integer codes, and grays or ungrays
 * the whole button. Each setter looks the children up by name on every call instead of caching
 * them. SetCost and ActivitySet share codes where -1 hides the cost label and icon and 0 is a
 * special case; ActivitySet adds -2 and a percent line written by setPercentText.
 */
using UnityEngine;
using System.Timers;
public class JigsawBtn : MonoBehaviour {
	public void SetCost(int num)
	{
		UILabel cost = U3DUtil.FindChild(gameObject, "Cost").GetComponent<UILabel>();
		UITexture money = U3DUtil.FindChild(gameObject, "Money").GetComponent<UITexture>();
		if (cost != null && money != null)
		{
			// Example: SetCost(30) shows "30" with the icon, SetCost(0) shows the localized text
			// with the icon hidden, and SetCost(-1) hides both.
			if (num == -1)
			{
				cost.gameObject.SetActive(false);
				money.gameObject.SetActive(false);
			}
			else
			{
				cost.gameObject.SetActive(true);
				money.gameObject.SetActive(true);
				if (num == 0)
				{
					cost.text = L.JigsawUI_46;
					money.gameObject.SetActive(false);
				}
				else
				{
					cost.text = num.ToString();
					money.gameObject.SetActive(true);
				}
			}
		}
	}

	public void SetTimes(int num)
	{
		UILabel times = U3DUtil.FindChild(gameObject, "Times").GetComponent<UILabel>();
		if (times != null)
		{
			times.text = string.Format(L.JigsawUI_47, "[8e8e8e]", num);
		}
	}

	public void SetGray(bool gray)
	{
		if(gray)
		{
			GrayCtr.StartGray(gameObject);
		}
		else
		{
			GrayCtr.StopGray(gameObject);
		}
	}
	
	public void ActivitySet(int num, Texture icon, int percent, bool isSpecial)
	{
		UILabel cost = U3DUtil.FindChild(gameObject, "Cost").GetComponent<UILabel>();
		UITexture money = U3DUtil.FindChild(gameObject, "Money").GetComponent<UITexture>();
		UILabel times = U3DUtil.FindChild(gameObject, "Times").GetComponent<UILabel>();
		if (cost != null && money != null)
		{
			// The -1 and -2 codes change the Times label only when isSpecial is set; otherwise
			// Times keeps its old text.
			if (num == -1 || num == -2)
			{
				cost.gameObject.SetActive(false);
				money.gameObject.SetActive(false);
				if (isSpecial)
				{
					if (num == -1)
					{
						times.text = string.Empty;
					}
					else if (num == -2)
					{
						setPercentText(times, money, percent);
					}
				}
			}
			else
			{
				cost.gameObject.SetActive(true);
				money.gameObject.SetActive(true);
				if (num == 0)
				{
					// Here icon must not be null, and the icon is resized to the texture's pixel
					// size, so a 64x32 texture gives scale (64, 32, 1).
					cost.transform.localPosition = new Vector3(0f, 40f, -100f);
					cost.text = "1";
					money.mainTexture = icon;
					money.transform.localScale = new Vector3(icon.width * 1f, icon.height * 1f, 1f);
					times.text = string.Empty;
				}
				else
				{
					cost.text = num.ToString();
					money.gameObject.SetActive(true);
					setPercentText(times, money, percent);
				}
			}
		}
	}
	
	private void setPercentText(UILabel times, UITexture moneyIcom, int percent)
	{
		if (percent > 0)
		{
			times.text = string.Format(L.JigsawUI_48, percent);
			// The gold tint is applied only when the icon's blue channel is exactly 1; otherwise
			// the label keeps its current color.
			if (moneyIcom.color.b == 1)
			{
				times.color = new Color(1f, 0.84f, 0.3f);
			}
		}
		else
		{
			times.text = string.Empty;
		}
	}
}
