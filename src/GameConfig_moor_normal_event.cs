/*
 * Config table of normal moor events with id, icon and description. Awake stores the object in the
 * static instance field.
 */
using UnityEngine;
using Logic.LPC;

[UnityEngine.SerializeField]
public class GameConfig_moor_normal_event : GameConfigBase
{
    public static GameConfig_moor_normal_event instance;

    public GameConfig_moor_normal_event()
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
            return "int id,string icon,string desc";
        }
    }
}
