/*
 * Config table of talents: step, name, icon, max level, description script and a dependency given
 * as depend_id and depend_level.
 */
using UnityEngine;
using Logic.LPC;

[UnityEngine.SerializeField]
public class GameConfig_talent : GameConfigBase
{
    public static GameConfig_talent instance;

    public GameConfig_talent()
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
            return "int id,int step,string name,int icon,int max_level,string desc_script,int depend_id,int depend_level";
        }
    }
}
