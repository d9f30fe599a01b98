/*
 * Config table pairing a step with a lineage_base value. NewRow binds each row to this table so
 * that column lookups use its layout.
 */
using UnityEngine;
using Logic.LPC;

[UnityEngine.SerializeField]
public class GameConfig_lineage_instance : GameConfigBase
{
    public static GameConfig_lineage_instance instance;

    public GameConfig_lineage_instance()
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
            return "int step,int lineage_base";
        }
    }
}
