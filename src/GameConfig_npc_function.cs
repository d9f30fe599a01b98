/*
 * Config table listing the functions available at each npc_rno, with each function's display name.
 */
using UnityEngine;
using Logic.LPC;

[UnityEngine.SerializeField]
public class GameConfig_npc_function : GameConfigBase
{
    public static GameConfig_npc_function instance;

    public GameConfig_npc_function()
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
            return "int npc_rno,string function,string function_name";
        }
    }
}
