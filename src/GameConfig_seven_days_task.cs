/*
 * Config table of seven-day tasks with id, name and day. Awake stores the object in the static
 * instance field.
 */
using UnityEngine;
using Logic.LPC;

[UnityEngine.SerializeField]
public class GameConfig_seven_days_task : GameConfigBase
{
    public static GameConfig_seven_days_task instance;

    public GameConfig_seven_days_task()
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
            return "int id,string name,int day";
        }
    }
}
