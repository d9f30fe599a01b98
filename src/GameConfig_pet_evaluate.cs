/*
 * Config table of pet evaluation ranks: property bounds, skill score, oracle cost, active skill
 * level, equip grid count, formula and award strings.
 */
using UnityEngine;
using Logic.LPC;

[UnityEngine.SerializeField]
public class GameConfig_pet_evaluate : GameConfigBase
{
    public static GameConfig_pet_evaluate instance;

    public GameConfig_pet_evaluate()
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
            return "int rank,string name,int high_property,int low_property,int skill_score,int oracle_friendly_cost,int skill_active_level,int equip_grid_num,string prop_formula,string prop_award,string desc";
        }
    }
}
