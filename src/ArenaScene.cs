/*
 * Picks the Unity level for the Arena scene from the player's status: CROSS, DUEL and QUALIFY each
 * choose their own level, and otherwise the scene's own name is loaded.
 */
using UnityEngine;

/// <summary>
/// 场景 Arena：竞技类状态共用的场景；跨服战（状态CROSS）、决战之塔（状态DUEL）时载入各自的Unity场景，
/// 排位赛（状态QUALIFY）载入 Qualifying 场景，载入后打开排位赛战斗界面
/// </summary>
public class ArenaScene : Scene
{
    public override void OnEnter(string name)
    {
        // The handler is subscribed before loading and unsubscribes itself, so the qualifying
        // fight UI opens once for each entry.
        if (InStatus("QUALIFY"))
            SceneM.eventLoaded += ShowQualifying;
        Application.LoadLevel(InStatus("CROSS") ? "CrossWar" : InStatus("DUEL") ? "Duel" : InStatus("QUALIFY") ? "Qualifying" : name);
    }

    static bool InStatus(string status)
    {
        return Logic.ME.isInGame && Logic.ME.user.status.CheckStatus(status);
    }

    static void ShowQualifying(string scene)
    {
        SceneM.eventLoaded -= ShowQualifying;
        QualifyingFightUI.ShowInFullScreen();
    }
}
