/*
 * Config table of jigsaw suits: limit, cooldown, chip counts, costs, bonus types and display data.
 * FindBySuitName finds rows by name by scanning them in turn, because it does not use a keyed
 * lookup.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Logic.LPC;

[UnityEngine.SerializeField]
public class GameConfig_jigsaw : GameConfigBase
{
    public static GameConfig_jigsaw instance;

    public GameConfig_jigsaw()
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
            return "int suit,string name,int limit,int cd,string chip_num,int bit,string check_arg,string icon,string desc_script,int max_level,int color,string cost_attrib,string tag_icon,string active_type,string bonus_type,int sort,string condition";
        }
    }

    /// <summary>
    /// Compares each row's name column for an exact match and returns the first one found.
    /// Duplicate names give whichever comes first in Values. No match, or no instance, gives null.
    /// </summary>
    public static IRow FindBySuitName(string suitName)
    {
        if (instance == null) {
            return null;
        }
        IEnumerable<IRow> allRows = instance.Values;
        foreach(IRow row in allRows) {
            if (row.Query<string>("name") == suitName) {
                return row;
            }
        }
        return null;
    }
}
