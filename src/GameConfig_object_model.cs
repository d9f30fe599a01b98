/*
 * Config table of object models: a class_id and model_id with hand, shoulder and head attachment
 * strings and a size. FindByClassId is memoized in a static map, while FindByModel scans every row
 * on each call.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Logic.LPC;

[UnityEngine.SerializeField]
public class GameConfig_object_model : GameConfigBase
{
    public static GameConfig_object_model instance;
    public GameConfig_object_model()
    {
    }

    /// <summary>
    /// Maps a class_id to the row found for it. Null results are kept too, and nothing in this
    /// class clears entries.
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
            return "int class_id,int model_id,string name,string r_hand,string l_hand,string r_shoulder,string l_shoulder,string head,int size";
        }
    }

    /// <summary>
    /// Serves from the memo when possible. Otherwise it calls FindByKey on class_id when instance
    /// is set and stores the result, null included, so later calls for that id skip the lookup.
    /// </summary>
    public static IRow FindByClassId(int classId)
    {
        if (cache.ContainsKey(classId)) {
            return cache[classId];
        }
        IRow rtn = null;
        if (instance != null) {
            rtn = instance.FindByKey("class_id",classId);
        }
        cache[classId] = rtn;
        return rtn;
    }

    /// <summary>
    /// Uncached scan over every row for the first one whose model_id equals model. It neither reads
    /// nor fills the class_id memo. Returns null on no match or no instance.
    /// </summary>
    public static IRow FindByModel(int model)
    {
        if (instance == null) {
            return null;
        }
        IEnumerable<IRow> allRow = instance.Values;
        foreach (IRow row in allRow) {
            if (row.Query<int>("model_id") == model) {
                return row;
            }
        }
        return null;
    }
}
