/*
 * Config table of VIP feedback entries: required VIP level, bonus script and bonus parameter
 * string.
 */
using UnityEngine;
using Logic.LPC;

[UnityEngine.SerializeField]
public class GameConfig_vip_feedback : GameConfigBase
{
    public static GameConfig_vip_feedback instance;

    public GameConfig_vip_feedback()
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
            return "int id,int vip_require,int bonus_script,string bonus_para";
        }
    }
}
