/*
 * Config table of monster definitions: name, type, race, level, base stats, skills, rates and
 * appear action. enableCache turns on the base caching, and FindByClassId reads through the static
 * instance.
 */
using UnityEngine;
using Logic.LPC;

[UnityEngine.SerializeField]
public class GameConfig_monster : GameConfigBase
{
    public static GameConfig_monster instance;

    public GameConfig_monster()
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
            return "int class_id,string name,string pinyin,int icon,string monster_type,string race,int recommend,string unit,int gender,int action,string special,int level,int str,int int,int dex,int vit,int style,string skills,string dbase,int deadly_attack_rate,int dodge_rate,int accuracy,string appear_action";
        }
    }

    public override bool enableCache {
        get  {
            return true;
        }
    }

    /// <summary>
    /// Returns the row whose class_id equals classID, or null before any table object has run
    /// Awake.
    /// </summary>
    public static IRow FindByClassId(int classID)
    {
        if (instance==null){
            return null;
        }
        return instance.FindByKey("class_id",classID);
    }
}
