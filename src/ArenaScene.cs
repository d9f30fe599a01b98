using UnityEngine;

/// <summary>
/// 场景 Arena：竞技类状态共用的场景；跨服战（状态CROSS）、决战之塔（状态DUEL）时载入各自的Unity场景
/// </summary>
public class ArenaScene : Scene
{
    public override void OnEnter(string name)
    {
        Application.LoadLevel(Logic.ME.isInGame && Logic.ME.user.status.CheckStatus("CROSS") ? "CrossWar"
            : Logic.ME.isInGame && Logic.ME.user.status.CheckStatus("DUEL") ? "Duel" : name);
    }
}
