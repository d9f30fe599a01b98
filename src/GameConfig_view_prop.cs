/*
 * Config table of view prop groups, each with a color and a parts string. Awake stores the object
 * in the static instance field.
 */
using UnityEngine;
using Logic.LPC;

[UnityEngine.SerializeField]
public class GameConfig_view_prop : GameConfigBase
{
    public static GameConfig_view_prop instance;

    public GameConfig_view_prop()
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
            return "string group_name,int group_color,string parts";
        }
    }
}
