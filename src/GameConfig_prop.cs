/*
 * Config table of props: apply and description scripts with their arguments, a dbase string,
 * prop_type and apply_type. Awake sets the static instance.
 */
using UnityEngine;
using Logic.LPC;

[UnityEngine.SerializeField]
public class GameConfig_prop : GameConfigBase
{
    public static GameConfig_prop instance;

    public GameConfig_prop()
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
            return "int prop_id,string apply_script,string apply_arg,int desc_script,string desc_arg,string dbase,int prop_type,int apply_type";
        }
    }
}
