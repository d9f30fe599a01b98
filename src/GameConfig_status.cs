/*
 * Config table of statuses: alias, flags for publishing, freezing and showing, apply and clear
 * values, exclusion, description scripts, type and display priority.
 */
using UnityEngine;
using Logic.LPC;

[UnityEngine.SerializeField]
public class GameConfig_status : GameConfigBase
{
    public static GameConfig_status instance;

    public GameConfig_status()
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
            return "int status,string alias,int can_publish,int apply_desc_script,string name,int icon,int apply,int clear,string exclusion,int dimension,int can_freeze,string desc,string func_desc,string status_type,int enemy_show,int show_priority,int tooltip_script,int auto_walk_continued,int show_as_camp_status";
        }
    }
}
