/*
 * Config table of wind-fly movement: up and down animations with stop animations and stop values,
 * plus a back animation. FindById reads through instance.
 */
using UnityEngine;
using Logic.LPC;

[UnityEngine.SerializeField]
public class GameConfig_wind_fly : GameConfigBase
{
    public static GameConfig_wind_fly instance;
    public GameConfig_wind_fly()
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
            return "int id,string up,string up_stop_ani,int up_stop,string down,string down_stop_ani,int down_stop,string back";
        }
    }

    /// <summary>
    /// Returns the row whose id matches, or null while no table object has run Awake.
    /// </summary>
    public static IRow FindById(int id)
    {
        if (instance==null){
            return null;
        }
        return instance.FindByKey("id",id);
    }
}
