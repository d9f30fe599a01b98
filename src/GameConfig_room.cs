/*
 * Config table of rooms keyed by rno: name, terrain, type, area, map flag, dbase and direction.
 * enableCache turns on the base table's caching.
 */
using UnityEngine;
using Logic.LPC;

[UnityEngine.SerializeField]
public class GameConfig_room : GameConfigBase
{
    public static GameConfig_room instance;

    public GameConfig_room()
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
            return "int rno,string name,int terrain_id,string room_type,int area_id,int is_map,string dbase,string direction";
        }
    }

    public override bool enableCache {
        get  {
            return true;
        }
    }
}
