/*
 * Config table of miracle definitions: icons, effect and texture names, faith requirements and
 * props, rarity, linked skill, activation rule and type. Awake publishes the table through the
 * static instance field.
 */
using UnityEngine;
using Logic.LPC;

[UnityEngine.SerializeField]
public class GameConfig_miracle : GameConfigBase
{
    public static GameConfig_miracle instance;

    public GameConfig_miracle()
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
            return "int rank,string name,int icon,string half_icon,string effect_name,string name_texture,string instance_entry,string faith_request,string faith_prop,string active_desc,int rarity,int skill_id,string skill_key,string active_rule,int active_request,int sort,string type";
        }
    }
}
