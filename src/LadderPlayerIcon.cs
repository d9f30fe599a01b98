/*
 * Displays one player slot in the ladder list and reports clicks to the Arena screen. setData
 * fills the slot from a server mapping of rid, style, portrait, name, level and rank, and hides
 * the slot when given null. Setting Rid to the local player's ID fills the slot from the local
 * user instead, with its own frame. The static selectedIcon keeps one slot highlighted, and a
 * click asks Arena.singleton to show either the player's own info or the other player's, enabling
 * button 1 only for others.
 */
using UnityEngine;
using Logic;
using Logic.LPC;

public class LadderPlayerIcon : MonoBehaviour
{
    public UITexture icon;
    public UILabel playerName;
    public UILabel rank;
    public UILabel level;
    public GameObject selectOb;
    public UISprite iconFrame;
    public UISprite levelFrame;

    public static LadderPlayerIcon selectedIcon;

    void Awake()
    {
        // Removes any ButtonClickEffect on this object.
        ButtonClickEffect effect = gameObject.GetComponent<ButtonClickEffect>();
        if (effect != null)
        {
            DestroyObject(effect);
        }
    }

    private LPCValue player;
    private string rid;

    /// <summary>
    /// Setting Rid changes the display only when the value equals the local player's rid. Any other
    /// value just resizes the frame to 109 and leaves what setData drew.
    /// </summary>
    public string Rid
    {
        get
        {
            return rid;
        }
        set
        {         
            rid = value; 
            if(rid == ME.GetRid())
            {
                gameObject.SetActive(true);
                iconFrame.spriteName = "玩家自己（附加框）";
                iconFrame.transform.localScale = new Vector3(121f, 122f, 1f);
                levelFrame.spriteName = "主角等级框";
                string iconName = TextureLoader.GetPlayerBigIcon(ME.user.Query<int>("style"));
                // A chosen portrait, meaning an ID above 0, replaces the style-based icon.
                if (PortraitM.GetMyId() > 0)
                {
                    iconName = TextureLoader.GetMyPortraitIcon();
                }
                ResourceCtr.DownLoad(iconName, delegate(Object texture)
                {
                    if (icon != null)
                        icon.mainTexture = texture as Texture;
                });
                playerName.text = "[ffc75a]" + ME.user.GetName();
                level.text = ME.user.QueryAttrib("level").ToString();
                rank.text = ME.user.QueryAttrib("ladder_rank").ToString();
            }
            else
            {
                iconFrame.transform.localScale = new Vector3(109f, 109f, 1f);
            }



        } 
    }

    public void setData(LPCValue data)
    {
        if (data == null)
        {
            gameObject.SetActive(false);
            return;
        }
        else
        {
            gameObject.SetActive(true);
        }

        player = data;
        // Writes the field directly, so the Rid setter's own-player display is not applied.
        rid = player.AsMapping["rid"].AsString;
        iconFrame.spriteName = "头像框（109）";
        levelFrame.spriteName = "普通等级框";
        string iconName = TextureLoader.GetPlayerBigIcon(player.AsMapping["style"].AsInt);
        // portrait_id may arrive as an int or as a string. Only an int above 0, or a string other
        // than "0", switches to the portrait icon; otherwise the style icon stays.
        if (player.AsMapping["portrait_id"] != null)
        {
            if (player.AsMapping["portrait_id"].IsInt && player.AsMapping["portrait_id"].AsInt > 0)
            {
                iconName = TextureLoader.GetPlayerPortraitIcon(player.AsMapping["portrait_id"].AsInt);
            }
            else if (player.AsMapping["portrait_id"].IsString && player.AsMapping["portrait_id"].AsString != "0")
            {
                iconName = TextureLoader.GetPlayerPortraitIcon(player.AsMapping["portrait_id"].AsString);
            }
        }
        ResourceCtr.DownLoad(iconName, delegate(Object texture)
        {
            if (icon != null)
                icon.mainTexture = texture as Texture;
        });
        playerName.text = "[b6ff83]" + player.AsMapping["name"].AsString;
        level.text = player.AsMapping["level"].AsInt.ToString();
        rank.text = player.AsMapping["rank"].AsString;
    }

    public void SetSelected(bool selected)
    {
        selectOb.SetActive(selected);
    }

    void OnClick()
    {
        // Moves the highlight from the previously clicked slot to this one.
        if(selectedIcon != null)
        {
            selectedIcon.SetSelected(false);
        }
        selectedIcon = this;
        SetSelected(true);   
        LadderFightSelected(rid);
    }

    void LadderFightSelected(string rid)
    {

        // An empty rid, such as on a slot that never received data, disables button 1 and clears
        // the panel text.
        if (string.IsNullOrEmpty(rid))
        {
            Arena.singleton.infoPanel.EnableButton(1, false, false);
            Arena.singleton.infoPanel.UpdateText(string.Empty);
        }
        else
        {
            // The player's own slot disables button 1 and shows their own info. Other players get
            // button 1 enabled and their stored mapping shown.
            if(rid == ME.GetRid())
            {
                Arena.singleton.infoPanel.EnableButton(1, false, false);
                Arena.singleton.ShowMyInfo();
            }
            else
            {
                Arena.singleton.infoPanel.EnableButton(1, true, false);
                Arena.singleton.ShowFighterInfo(player);
            }     
        }
    }
}
