/*
 * Config table of machining box rules: an xml_rule reference, money cost, new property, init
 * arguments, and a display script with its arguments and title.
 */
using UnityEngine;
using Logic.LPC;

[UnityEngine.SerializeField]
public class GameConfig_machining_box_rule : GameConfigBase
{
    public static GameConfig_machining_box_rule instance;

    public GameConfig_machining_box_rule()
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
            return "int id,string xml_rule,int money_cost,string new_property,string init_args,int display_script,string display_args,string title";
        }
    }
}
