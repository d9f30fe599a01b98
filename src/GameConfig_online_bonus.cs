/*
 * Config table of online bonuses: id, a time value and a bonus argument string.
 */
using UnityEngine;
using Logic.LPC;

[UnityEngine.SerializeField]
public class GameConfig_online_bonus : GameConfigBase
{
    public static GameConfig_online_bonus instance;

    public GameConfig_online_bonus()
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
            return "int id,int time,string bonus_arg";
        }
    }
}
