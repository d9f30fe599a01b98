/*
 * Config table of skill description data. For each effect kind (damage, aura, awake, self, round)
 * it holds a script number, a description and an argument string, alongside fixed_desc, icons and
 * target_desc.
 */
using UnityEngine;
using Logic.LPC;

[UnityEngine.SerializeField]
public class GameConfig_skill_desc : GameConfigBase
{
    public static GameConfig_skill_desc instance;

    public GameConfig_skill_desc()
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
            return "int skill_id,string name,int icon,string dark_icon,int script_desc,string fixed_desc,string desc_arg,int damage_script,string damage_desc,string damage_arg,int aura_script,string aura_desc,string aura_arg,int awake_script,string awake_desc,string awake_arg,int self_script,string self_desc,string self_arg,int round_script,string round_desc,string round_arg,string target_desc";
        }
    }
}
