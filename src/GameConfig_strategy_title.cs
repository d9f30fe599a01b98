/*
 * Config table of strategy titles keyed by group_id and list_id, each with a name.
 */
using UnityEngine;
using Logic.LPC;

[UnityEngine.SerializeField]
public class GameConfig_strategy_title : GameConfigBase
{
    public static GameConfig_strategy_title instance;

    public GameConfig_strategy_title()
    {
    }

    public override IRow NewRow()
    {
        return new IRow(this);
    }

    void Awake() {
         instance = this;
     }

    public override string desc
    {
        get
        {
            return "int group_id,int list_id,string name";
        }
    }
}
