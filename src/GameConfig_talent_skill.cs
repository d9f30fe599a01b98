/*
 * Config table of talent skills with id, name, icon, max level and description script.
 */
using UnityEngine;
using Logic.LPC;

[UnityEngine.SerializeField]
public class GameConfig_talent_skill : GameConfigBase
{
    public static GameConfig_talent_skill instance;

    public GameConfig_talent_skill()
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
            return "int id,string name,int icon,int max_level,string desc_script";
        }
    }
}
