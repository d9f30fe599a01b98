/*
 * Config table of XML rules naming a position, property, whether it is essential, amount,
 * condition and a script with its argument.
 */
using UnityEngine;
using Logic.LPC;

[UnityEngine.SerializeField]
public class GameConfig_xml_rules : GameConfigBase
{
    public static GameConfig_xml_rules instance;

    public GameConfig_xml_rules()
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
            return "string rule_name,string pos,string property_desc,int essential,int amount,string condition_desc,string condition,int script_no,string script_arg";
        }
    }
}
