/*
 * Config table of talent descriptions grouped by group, each with name, icon and description
 * script.
 */
using UnityEngine;
using Logic.LPC;

[UnityEngine.SerializeField]
public class GameConfig_talent_desc : GameConfigBase
{
    public static GameConfig_talent_desc instance;

    public GameConfig_talent_desc()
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
            return "int id,string group,string name,int icon,string desc_script";
        }
    }
}
