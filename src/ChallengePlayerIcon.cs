/*
 * One opponent slot in the challenge rows: setting Rid looks up the target and loads its portrait
 * and level, IsKilled dims it and shows a kill mark, and a click makes it the selected icon. The
 * static selectedIcon is shared by every instance and read by the panels, which clear it when they
 * open. Selection then enables or disables the fight button in the shared info panel and shows the
 * fighter's info.
 */
using Logic;
using UnityEngine;

public class ChallengePlayerIcon : MonoBehaviour {

	public GameObject killOb;
	public UILabel levelLabel;
	public UITexture icon;
    public GameObject selectedOb;
	public string rid;

	private bool isKilled = false;

    /// <summary>
    /// OnClick unmarks the previous icon before taking its place, so one icon is marked selected at
    /// a time.
    /// </summary>
    public static ChallengePlayerIcon selectedIcon = null;

    private void Awake()
    {
        ButtonClickEffect effect = gameObject.GetComponent<ButtonClickEffect>();
        if (effect != null)
        {
            Destroy(effect);
        }
    }

    public string Rid
    {
        get
        {
            return rid;
        }

        set
        {
            rid = value;
            LPC.LPCValue info = ArenaM.GetTarget(rid);
            // An unknown rid keeps the old portrait and level, but the new rid is still stored.
            if (info == null)
            {
                return;
            }
            SetStyle(info);
            levelLabel.text = "Lv." + info.AsMapping["level"].AsInt;
        }
    }

    /// <summary>
    /// Starts from the big icon for the style value; a portrait_id that is a positive int or a
    /// string other than "0" replaces it.
    /// </summary>
    public void SetStyle(LPC.LPCValue info)
    {
        string url = TextureLoader.GetPlayerBigIcon(info.AsMapping["style"].AsInt);


        if (info.AsMapping["portrait_id"] != null)
        {
            if (info.AsMapping["portrait_id"].IsInt && info.AsMapping["portrait_id"].AsInt > 0)
            {
                 url = TextureLoader.GetPlayerPortraitIcon(info.AsMapping["portrait_id"].AsInt);
            }
            else if (info.AsMapping["portrait_id"].IsString && info.AsMapping["portrait_id"].AsString != "0")
            {
                url = TextureLoader.GetPlayerPortraitIcon(info.AsMapping["portrait_id"].AsString);
            }
           
        }

        // The download completes in a callback, so icon is checked again before the texture is
        // set.
        ResourceCtr.DownLoad(url,
                 delegate(Object texture)
                 {
                     if (icon != null)
                     {
                         icon.mainTexture = texture as Texture;
                     }
                 }, ResourceCtr.PRIORITY.NORMAL, 0);
    }

	public bool IsKilled
	{
		get
		{
			return isKilled;
		}
		
		set
		{
			isKilled = value;
			// Killed icons are tinted to 40% grey and show killOb; the tint is skipped when icon
			// is null, but killOb is toggled either way.
			if(isKilled)
			{
				if(icon != null) icon.color = new Color(0.4f, 0.4f, 0.4f, 1.0f);
				killOb.SetActive(true);
			}
			else
			{
				if(icon != null) icon.color = new Color(1.0f, 1.0f, 1.0f, 1.0f);
				killOb.SetActive(false);
			}
		}
	}

    public void SetSelected(bool selected)
    {
        selectedOb.SetActive(selected);
    }

    /// <summary>
    /// NGUI sends OnClick to the clicked collider's object; this moves the selection here and
    /// updates the buttons and info.
    /// </summary>
    private void OnClick()
    {
        if (selectedIcon != null)
        {
            selectedIcon.SetSelected(false);
        }
        selectedIcon = this;
        SetSelected(true);
        ChallengeFighterSelected(rid);
    }

    // 选择挑战对象
    private void ChallengeFighterSelected(string rid)
    {
        // An empty rid means a blank slot: fight disabled and info cleared.
        if (rid == string.Empty)
        {
            Arena.singleton.infoPanel.EnableButton(2, false, false);
            Arena.singleton.infoPanel.UpdateText(string.Empty);
            return;
        }
        // With Arena.selectedIndex at 1, a target whose CheckResult is 1, the value
        // ChallengePlayers treats as killed, keeps the fight button disabled; every other case
        // enables it.
        if (Arena.selectedIndex == 1 && ArenaM.CheckResult(rid) == 1)
        {
            Arena.singleton.infoPanel.EnableButton(2, false, false);
        }
        else
        {
            Arena.singleton.infoPanel.EnableButton(2, true, false);
        }
        Arena.singleton.ShowFighterInfo(rid); 
    }
}
