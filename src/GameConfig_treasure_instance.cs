/*
 * Config table of treasure instance steps: type, dependency, level, template, treasure name and
 * description. FindItemByChapterName scans the rows to match a chapter name.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Logic.LPC;

[UnityEngine.SerializeField]
public class GameConfig_treasure_instance : GameConfigBase
{
    public static GameConfig_treasure_instance instance;
    public GameConfig_treasure_instance()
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
            return "int step,string type,string depend,int level,string template,string treasure_name,string desc";
        }
    }

    /// <summary>
    /// An instance method, so it searches the table it is called on rather than the static
    /// instance. A null or empty chapter_name returns null immediately. Otherwise it returns the
    /// first row whose chapter_name column equals the argument, or null if none does.
    /// </summary>
    public IRow FindItemByChapterName(string chapter_name)
    {
        if (string.IsNullOrEmpty(chapter_name)) {
            return null;
        }
        IEnumerable<IRow> allRows = this.Values;
        foreach (IRow row in allRows) {
            if (row.Query<string>("chapter_name") == chapter_name) {
                return row;
            }
        }
        return null;
    }
}
