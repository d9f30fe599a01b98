/*
 * Config table linking an instance name to its game mode, exit room number, level, world map,
 * icon, title, texture and English name.
 */
using UnityEngine;
using Logic.LPC;

[UnityEngine.SerializeField]
public class GameConfig_rno2instance : GameConfigBase
{
    public static GameConfig_rno2instance instance;

    public GameConfig_rno2instance()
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
            return "string instance,int game_mode,int exit_rno,int level,string worldmap,int icon,string title,string texture,string instance_en";
        }
    }
}
