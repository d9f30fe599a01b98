/*
 * Config table placing skills in departments by position, with an arrow string. FindByDepartment
 * gathers all rows for one department.
 */
using UnityEngine;
using System.Collections.Generic;
using Logic.LPC;

[UnityEngine.SerializeField]
public class GameConfig_skill_pos : GameConfigBase
{
    public static GameConfig_skill_pos instance;

    public GameConfig_skill_pos()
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
            return "int skill_id,string skill_name,string department,int pos,string arrow";
        }
    }

    /// <summary>
    /// Collects every row whose department column equals the argument, in Values order. It returns
    /// an empty array, never null, when instance is unset or nothing matches.
    /// </summary>
    public static IRow[] FindByDepartment(string department)
    {
        List<IRow> rtn = new List<IRow>();
        if (instance == null) {
            return rtn.ToArray();
        }
        foreach (IRow row in instance.Values) {
            if (row.Query<string>("department") == department) {
                rtn.Add(row);
            }
        }
        return rtn.ToArray();
    }
}
