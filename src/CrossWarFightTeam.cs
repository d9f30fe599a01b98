/*
 * Widgets for one side of the cross-war fight. CrossWarFightTeam takes a team id, a server name
 * and a formation array. It fills one CrossWarPlayer per slot, picks the slot fighting this round
 * for the large CrossWarFighter view, and shows the team's win or lose text. CrossWarFighter and
 * CrossWarPlayer choose their portrait icon the same way. On click, each writes the player's name,
 * level and arena score into CrossWarFight.singleton.infoPanel and clears isChat so that chat
 * updates leave that text in place.
 */
using System.Collections.Generic;
using System;
using UnityEngine;
using Logic;
using Logic.LPC;

public class CrossWarFightTeam : MonoBehaviour 
{
	public GameObject fighter; 
	public List<GameObject> players;
    public UILabel serverLabel;

    private UILabel win;

    public int id;
    private string server;
    private LPCValue playerData;

	/// <summary>
	/// Adds the behaviour components at run time and finds the Win label; SetData calls this only
	/// while win is null, so it runs once per object.
	/// </summary>
	private void Init () 
    {
        fighter.AddComponent<CrossWarFighter>();
        foreach (GameObject player in players)
        {
            player.AddComponent<CrossWarPlayer>();
        }
        win = U3DUtil.FindChild(fighter, "Win").GetComponent<UILabel>();
        win.text = string.Empty;
	}
	
    public void SetData(int id, string name, LPCValue v)
    {
        if (win == null)
        {
            Init();
        }
        this.id = id;
        server = name;
        playerData = v;
        serverLabel.text = "[46bfb8]" + CrossWarM.GetTeamName(name);
        
        // Slot i reads entry i of the formation array, so the array needs at least players.Count
        // entries; a slot whose player data comes back null keeps its previous display.
        for (int i = 0; i < players.Count; i++)
        {
            CrossWarPlayer cross = players[i].GetComponent<CrossWarPlayer>();
            LPCValue p = CrossWarM.GetPlayerData(server, playerData.AsArray[i].AsString);
            if (p == null)
            {
                continue;
            }
            bool isDead = CrossWarM.IsPlayerDead(p.AsMapping["rid"].AsString, i, id);
            cross.SetData(p, isDead);
            // The slot matching the current round becomes the active fighter, so round 2 picks the
            // third slot; round 5 picks the last slot.
            if (i == CrossWarM.GetFightingRound() || (CrossWarM.GetFightingRound() == 5 && i == players.Count - 1))
            {
                fighter.GetComponent<CrossWarFighter>().SetFighter(p);
            }
        }

        // A result of 0 clears the label, -1 shows LOSE and 1 shows WIN; any other value leaves
        // the previous text.
        int teamResult = CrossWarM.GetTeamResult(id);
        if (teamResult == 0)
        {
            win.text = string.Empty;
        }
        else if (teamResult == -1)
        {
            win.text = "[ffc75a]LOSE";
        }
        else if (teamResult == 1)
        {
            win.text = "[ffc75a]WIN";
        }
    }
}

public class CrossWarFighter : MonoBehaviour
{
    private UITexture icon;
    private UILabel fighterName;
    private UILabel level;

    /// <summary>
    /// Kept so that OnClick can list the details of the player shown last.
    /// </summary>
    private LPCValue data;
    private void Awake()
    {
        icon = U3DUtil.FindChild(gameObject, "Icon").GetComponent<UITexture>();
        fighterName = U3DUtil.FindChild(gameObject, "Name").GetComponent<UILabel>();
        
        level = U3DUtil.FindChild(gameObject, "Level").GetComponent<UILabel>();
    }

    public void SetFighter(LPCValue data)
    {
        this.data = data;
        fighterName.text = data.AsMapping["name"].AsString;
        level.text = data.AsMapping["level"].AsInt.ToString();

        // The big style icon is the default; it is replaced by a portrait when portrait_id is a
        // positive int or a string other than "0".
        int style = data.AsMapping["style"].AsInt;
        string defaultPath = TextureLoader.GetPlayerBigIcon(style);
        if (data.AsMapping["portrait_id"].IsInt && data.AsMapping["portrait_id"].AsInt > 0)
        {
            defaultPath = TextureLoader.GetPlayerPortraitIcon(data.AsMapping["portrait_id"].AsInt);
        }
        else if (data.AsMapping["portrait_id"].IsString && data.AsMapping["portrait_id"].AsString != "0")
        {
            defaultPath = TextureLoader.GetPlayerPortraitIcon(data.AsMapping["portrait_id"].AsString);
        }
        
        // The download can finish after this object is destroyed; Unity's overloaded null check on
        // this skips the texture assignment in that case.
        ResourceCtr.DownLoad(defaultPath, delegate(UnityEngine.Object obj)
        {
            if (this == null)
            {
                return;
            }
            icon.mainTexture = obj as Texture;
        });
    }

    /// <summary>
    /// Reads the data stored by SetFighter, so SetFighter must have run first.
    /// </summary>
    private void OnClick()
    {
        List<string> strList = new List<string>();
        strList.Add("[ffc75a]" + data.AsMapping["name"].AsString);
        strList.Add("[d9d9d9]" + string.Format(L.CrossWarFightTeam_2, data.AsMapping["level"].AsInt));
        strList.Add("[d9d9d9]" + string.Format(L.CrossWarFightTeam_3, data.AsMapping["arena_score"].AsInt));
        // isChat is cleared so that CrossWarFight.OnNewChat does not replace these lines with
        // chat.
        CrossWarFight.singleton.infoPanel.UpdateText(strList);
        CrossWar.singleton.isChat = false;
    }
}

public class CrossWarPlayer : MonoBehaviour
{
    private UITexture icon;
    private GameObject dead;

    private LPCValue data;
    private void Awake()
    {
        icon = U3DUtil.FindChild(gameObject, "Icon").GetComponent<UITexture>();
        dead = U3DUtil.FindChild(gameObject, "Dead");
    }

    /// <summary>
    /// Uses the same portrait rule as CrossWarFighter.SetFighter, but falls back to the small style
    /// icon; the Dead child is shown when isDead is true.
    /// </summary>
    public void SetData(LPCValue data, bool isDead)
    {
        this.data = data;
        
        dead.gameObject.SetActive(isDead);

        int style = data.AsMapping["style"].AsInt;
        string defaultPath = TextureLoader.GetPlayerSmallIcon(style);
        if (data.AsMapping["portrait_id"].IsInt && data.AsMapping["portrait_id"].AsInt > 0)
        {
            defaultPath = TextureLoader.GetPlayerPortraitIcon(data.AsMapping["portrait_id"].AsInt);
        }
        else if (data.AsMapping["portrait_id"].IsString && data.AsMapping["portrait_id"].AsString != "0")
        {
            defaultPath = TextureLoader.GetPlayerPortraitIcon(data.AsMapping["portrait_id"].AsString);
        }
        ResourceCtr.DownLoad(defaultPath, delegate(UnityEngine.Object obj)
        {
            if (this == null)
            {
                return;
            }
            icon.mainTexture = obj as Texture;
        });
    }

    private void OnClick()
    {
        List<string> strList = new List<string>();

        strList.Add("[ffc75a]" + data.AsMapping["name"].AsString);
        strList.Add("[d9d9d9]" + string.Format(L.CrossWarFightTeam_2, data.AsMapping["level"].AsInt));
        strList.Add("[d9d9d9]" + string.Format(L.CrossWarFightTeam_3, data.AsMapping["arena_score"].AsInt));
        
        CrossWarFight.singleton.infoPanel.UpdateText(strList);
        CrossWar.singleton.isChat = false;
    }
}
