/*
 * Config table of model definitions: body, texture, animation names for each action, distance,
 * offset and effects. FindByModel puts a static per-id memo in front of the table's keyed search.
 */
using UnityEngine;
using System.Collections.Generic;
using Logic.LPC;

[UnityEngine.SerializeField]
public class GameConfig_model : GameConfigBase
{
    public static GameConfig_model instance;
    public GameConfig_model()
    {
    }

    /// <summary>
    /// Maps a model id to the row found for it. Null results are stored as well, and nothing in
    /// this class clears the map.
    /// </summary>
    static Dictionary<int,IRow> cache = new Dictionary<int, IRow>();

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
            return "int model_id,string name,string body,string body_texture,string base,string stand,string combat_stand,string stand_random_action,string walk,string damage,string damage_back,string dodge,string die,int distance,int offset,string effect_id,int flyaway,int switch_texture,string combat_icon";
        }
    }

    public override bool enableCache {
        get  {
            return true;
        }
    }

    /// <summary>
    /// Checks the memo first. On a miss it calls FindByKey on model_id when instance is set, then
    /// stores the result even if it is null. A null answer, such as one given before Awake, is
    /// therefore reused on later calls for that id.
    /// </summary>
    public static IRow FindByModel(int model)
    {
        if (cache.ContainsKey(model)) {
            return cache[model];
        }
        IRow rtn = null;
        if (instance != null) {
            rtn = instance.FindByKey("model_id",model);
        }
        cache[model] = rtn;
        return rtn;
    }


}
