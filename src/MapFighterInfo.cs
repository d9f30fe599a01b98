/*
 * Keeps a static registry of minimap slots, added in Init and removed in OnDestroy, so UpdateAll
 * can redraw them all and GetMapFighterInfo can find one by side and position. Each Redraw scans
 * CombatM.fighters for the fighter whose actor_type and at match the slot, then picks a health
 * sprite from its hp ratio.
 */
using System.Collections.Generic;
using UnityEngine;
using Logic;

/// <summary>
/// 战斗小地图上的一个站位：world 是阵营（战斗者的 actor_type），pos 是站位（at）；
/// 站着活的战斗者时显示他的血条 blood（w1..w10，按剩下的血量），没有时不显示
/// </summary>
public class MapFighterInfo : MonoBehaviour
{
    public UISprite blood;
    int world;
    int pos;
    static List<MapFighterInfo> infos = new List<MapFighterInfo>();

    public void Init(int world, int pos)
    {
        this.world = world;
        this.pos = pos;
        infos.Add(this);
    }

    void OnDestroy()
    {
        infos.Remove(this);
    }

    public static MapFighterInfo GetMapFighterInfo(int world, int pos)
    {
        return infos.Find(info => info.world == world && info.pos == pos);
    }

    public static void UpdateAll()
    {
        foreach (MapFighterInfo info in infos)
            info.Redraw();
    }

    // 血量比例对应的血条图 w1..w10，没有血了为 -1
    public static int GetTextureIndex(float rate)
    {
        if (rate <= 0)
            return -1;
        // Example: rate 0.35 gives CeilToInt(3.5) = 4, so w4; any positive rate maps to at least
        // 1, and rates above 1 stay at 10.
        return Mathf.Clamp(Mathf.CeilToInt(rate * 10), 1, 10);
    }

    // 站在这里的战斗者
    public Property GetFighter()
    {
        foreach (FighterController controller in CombatM.fighters.Values)
            if (controller.fighter.Query<int>("actor_type") == world && controller.fighter.Query<int>("at") == pos)
                return controller.fighter;
        return null;
    }

    public void Redraw()
    {
        Property fighter = GetFighter();
        int index = -1;
        if (fighter != null && fighter.Query<int>("action/die") != 1)
            index = GetTextureIndex((float)fighter.QueryAttrib("hp") / Mathf.Max(1, fighter.QueryAttrib("max_hp")));
        blood.gameObject.SetActive(index != -1);
        if (index != -1)
            blood.spriteName = "w" + index;
    }
}
