/*
 * Config table of lineage definitions: upgrade requirements, props, max level, skill, rarity and
 * display columns. FindById searches the static instance for a matching id.
 */
using UnityEngine;
using Logic.LPC;

[UnityEngine.SerializeField]
public class GameConfig_lineage : GameConfigBase
{
    public static GameConfig_lineage instance;

    public GameConfig_lineage()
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
            return "int id,string name,int icon,string upgrade_require,string prop,int max_level,int skill,string skill_keypoint,int rarity,int can_extract,int background,int constellation";
        }
    }

    /// <summary>
    /// Returns the row whose id matches, or null while instance is unset.
    /// </summary>
    public static IRow FindById(int id)
    {
        if (instance==null){
            return null;
        }
        return instance.FindByKey("id",id);
    }
}
