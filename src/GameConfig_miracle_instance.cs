/*
 * Config table pairing a step with a faith_base value. Awake stores the object in the static
 * instance field.
 */
using UnityEngine;
using Logic.LPC;

[UnityEngine.SerializeField]
public class GameConfig_miracle_instance : GameConfigBase
{
    public static GameConfig_miracle_instance instance;

    public GameConfig_miracle_instance()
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
            return "int step,int faith_base";
        }
    }
}
