/*
 * Config table of moor skill descriptions keyed by skill_id. The static FindByKey lets callers
 * look one up by id.
 */
using UnityEngine;
using Logic.LPC;

[UnityEngine.SerializeField]
public class GameConfig_moor_skill_desc : GameConfigBase
{
    public static GameConfig_moor_skill_desc instance;

    public GameConfig_moor_skill_desc()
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
            return "int skill_id,string skill_name,int icon,string skill_desc";
        }
    }

    /// <summary>
    /// The two-argument call inside resolves to the table's own key search, not back to this
    /// one-argument method. Returns null while instance is unset.
    /// </summary>
    public static IRow FindByKey(int skillID)
    {
        if (instance==null){
            return null;
        }
        return instance.FindByKey("skill_id",skillID);
    }
}
