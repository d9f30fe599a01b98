/*
 * Config table of suit sub-parts linking a suit_id and class_id to icon, template, equip type,
 * step, level request and rarity.
 */
using UnityEngine;
using Logic.LPC;

[UnityEngine.SerializeField]
public class GameConfig_suit_sub_parts : GameConfigBase
{
    public static GameConfig_suit_sub_parts instance;

    public GameConfig_suit_sub_parts()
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
            return "int id,string name,int suit_id,int class_id,int icon,int object_template,int equip_type,int step,int level_request,int rarity,string desc";
        }
    }
}
