/*
 * Config table of item definitions: icon, type, prices, apply and description scripts, rank and
 * level request. enableCache turns on the base table's caching, and FindByClassId reaches the rows
 * through the static instance field that Awake sets.
 */
using UnityEngine;
using Logic.LPC;

[UnityEngine.SerializeField]
public class GameConfig_item : GameConfigBase
{
    public static GameConfig_item instance;

    public GameConfig_item()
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
            return "int class_id,int icon,string name,int item_type,string unit,int action,int apply,int combined,int max_amount,string sell_price,string buy_price,int rank,int apply_script,string apply_arg,int apply_desc_script,string dbase,int short_desc_script,string desc,int level_request,int ksort";
        }
    }

    public override bool enableCache {
        get  {
            return true;
        }
    }

    /// <summary>
    /// Returns the row whose class_id matches, or null before any table object has run Awake.
    /// </summary>
    public static IRow FindByClassId(int classID)
    {
        if (instance==null){
            return null;
        }
        return instance.FindByKey("class_id",classID);
    }
}
