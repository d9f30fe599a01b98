/*
 * Config table of equipment suits: name, sub-part count, props, a string of sub-part ids and
 * description.
 */
using UnityEngine;
using Logic.LPC;

[UnityEngine.SerializeField]
public class GameConfig_suit : GameConfigBase
{
    public static GameConfig_suit instance;

    public GameConfig_suit()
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
            return "int suit_id,string name,int sub_count,string props,string sub_parts_id,string desc";
        }
    }
}
