/*
 * Config table of strategy list entries, each an id with a name. Awake stores the object in the
 * static instance field.
 */
using UnityEngine;
using Logic.LPC;

[UnityEngine.SerializeField]
public class GameConfig_strategy_list : GameConfigBase
{
    public static GameConfig_strategy_list instance;

    public GameConfig_strategy_list()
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
            return "int id,string name";
        }
    }
}
