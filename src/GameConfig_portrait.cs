/*
 * Config table of portraits: icon, name, color, attribute, price, time and information text. Awake
 * publishes it through instance.
 */
using UnityEngine;
using Logic.LPC;

[UnityEngine.SerializeField]
public class GameConfig_portrait : GameConfigBase
{
    public static GameConfig_portrait instance;

    public GameConfig_portrait()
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
            return "int id,string icon,string name,int color,string attrib,string price,int time,string information";
        }
    }
}
