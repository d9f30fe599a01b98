/*
 * Config table pairing an update type with a script number. Awake stores the object in the static
 * instance field.
 */
using UnityEngine;
using Logic.LPC;

[UnityEngine.SerializeField]
public class GameConfig_update_script : GameConfigBase
{
    public static GameConfig_update_script instance;

    public GameConfig_update_script()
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
            return "int type,int script";
        }
    }
}
