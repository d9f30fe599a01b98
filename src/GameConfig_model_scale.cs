/*
 * Config table of model scales for each class_id, with a separate phone scale. FindByClassId
 * returns every matching row.
 */
using UnityEngine;
using Logic.LPC;

[UnityEngine.SerializeField]
public class GameConfig_model_scale : GameConfigBase
{
    public static GameConfig_model_scale instance;
    public GameConfig_model_scale()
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
            return "int class_id,int model,int scale,int phone_scale";
        }
    }

    /// <summary>
    /// Uses FindAllByKey, so a class_id can map to many rows. Returns null, not an empty array,
    /// while instance is unset.
    /// </summary>
    public static IRow[] FindByClassId(int classId)
    {
        if (instance == null) {
            return null;
        }
        return instance.FindAllByKey("class_id",classId);
    }
}
