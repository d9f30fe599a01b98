/*
 * Config table of reputation levels: required rep, icon, salary, props and description. Awake
 * stores the object in the static instance field.
 */
using UnityEngine;
using Logic.LPC;

[UnityEngine.SerializeField]
public class GameConfig_rep_config : GameConfigBase
{
    public static GameConfig_rep_config instance;

    public GameConfig_rep_config()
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
            return "int level,int rep,string icon,int salary,string prop,string desc";
        }
    }
}
