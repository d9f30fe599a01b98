/*
 * Records actions asked of one fighter: each of the four action methods only appends a fixed word
 * to asked. FindController looks a fighter up in CombatM.fighters by its rid.
 */
using System.Collections.Generic;
using Logic;

/// <summary>
/// 战斗者的控制器，是替身：战斗引擎（谁出手、一回合做什么）不在任何文件里，也没有消息开始一场战斗。
/// 这场战斗的每个战斗者一个（CombatM.fighters）；它不出手，只把战斗界面的按钮要它做的事记在 asked
/// </summary>
public class FighterController
{
    public Property fighter;
    // 按钮要它做的事：apply 用药，flee 逃跑，physics 普通攻击，cast 施放技能
    public List<string> asked = new List<string>();

    public FighterController(Property fighter)
    {
        this.fighter = fighter;
    }

    // ob 在这场战斗里的控制器，不在战斗里时为 null
    public static FighterController FindController(Property ob)
    {
        FighterController controller;
        // Returns null for a null fighter or one whose rid is not a key of CombatM.fighters.
        return ob != null && CombatM.fighters.TryGetValue(ob.GetRid(), out controller) ? controller : null;
    }

    public void Apply() { asked.Add("apply"); }

    public void Flee() { asked.Add("flee"); }

    public void PhysicsAttack() { asked.Add("physics"); }

    public void Cast() { asked.Add("cast"); }
}
