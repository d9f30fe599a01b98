/*
 * Config table of NPC model placement for each style. Position, size, shadow and box coordinates
 * are stored as strings, so callers must convert them themselves.
 */
using UnityEngine;
using Logic.LPC;

[UnityEngine.SerializeField]
public class GameConfig_rank_npc_model : GameConfigBase
{
    public static GameConfig_rank_npc_model instance;

    public GameConfig_rank_npc_model()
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
            return "int style,string name,string pos_x,string pos_y,string size_x,string size_y,string shadow_x,string shadow_y,string shadow_z,string box_size_x,string box_size_y,string box_size_z,string box_pos_x,string box_pos_y,string box_pos_z";
        }
    }
}
