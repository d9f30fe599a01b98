/*
 * Config table of skill definitions: icon, cooldown, attributes, effects, costs, damage fixes and
 * apply side. FindById and FindByType both run keyed searches on the static instance, one by
 * skill_id and one by type_desc.
 */
using UnityEngine;
using Logic.LPC;

[UnityEngine.SerializeField]
public class GameConfig_skill : GameConfigBase
{
    public static GameConfig_skill instance;

    public GameConfig_skill()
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
            return "int skill_id,string name,int icon,int effect_type,int cooldown,string type_desc,string attrib,int attrib_style,string attrib_detail,int rank,string need_attrib,int effect_id,string effect_arg,string basic_skills,string apply,string prop,string select_num,int skill_upper,int skill_point,int cost_script,string cost_arg,string skill_cost,int skill_effect_type,string skill_damage_fix_co,string bonus_desc,string dbase,int apply_side";
        }
    }

    /// <summary>
    /// Returns the row for skillId, or null when instance is unset.
    /// </summary>
    public static IRow FindById(int skillId)
    {
        return instance == null ? null : instance.FindByKey("skill_id", skillId);
    }

    /// <summary>
    /// Searches on type_desc, which may not be unique. The row returned for a shared value depends
    /// on FindByKey. Returns null with no instance.
    /// </summary>
    public static IRow FindByType(string type)
    {
        if (instance==null){
            return null;
        }
        return instance.FindByKey("type_desc",type);
    }
}
