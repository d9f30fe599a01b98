/*
 * Config table pairing a special explore event_id with a description. Awake stores the object in
 * the static instance field.
 */
using UnityEngine;
using Logic.LPC;

[UnityEngine.SerializeField]
public class GameConfig_moor_explore_special : GameConfigBase
{
    public static GameConfig_moor_explore_special instance;

    public GameConfig_moor_explore_special()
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
            return "int event_id,string desc";
        }
    }
}
