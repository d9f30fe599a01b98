/*
 * Config table of starting characters for each style and gender: model, stat strings, skill lists
 * and description. Awake stores the object in the static instance field.
 */
using UnityEngine;
using Logic.LPC;

[UnityEngine.SerializeField]
public class GameConfig_new_char : GameConfigBase
{
    public static GameConfig_new_char instance;
    public GameConfig_new_char()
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
            return "int style,int gender,int model,string attack,string endurance,string range,string speed,string skills,string desc,string physkill,string magskill";
        }
    }
}
