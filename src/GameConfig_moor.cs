/*
 * Config table of moor chapters: order, show and level, feature switches (pet, jigsaw, grab,
 * enhance and so on), and exploration icon and text columns.
 */
using UnityEngine;
using Logic.LPC;

[UnityEngine.SerializeField]
public class GameConfig_moor : GameConfigBase
{
    public static GameConfig_moor instance;

    public GameConfig_moor()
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
            return "string chapter,int order,int show,int level,int pet,int jigsaw,int grab,int evaluate,int enhance,int extract,int exchange,int fruit,string explore_icon,string explore_dese";
        }
    }
}
