/*
 * Config table of specials: name, icon, type, prop script with parameters, reflect_id and rank.
 * Awake sets the static instance.
 */
using UnityEngine;
using Logic.LPC;

[UnityEngine.SerializeField]
public class GameConfig_special : GameConfigBase
{
    public static GameConfig_special instance;

    public GameConfig_special()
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
            return "int id,string name,int icon,string special_type,string prop_script,string script_para,int reflect_id,int rank";
        }
    }
}
