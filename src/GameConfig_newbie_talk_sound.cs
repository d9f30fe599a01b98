/*
 * Config table mapping a sound_id to a sound name and a content speed. Awake stores the object in
 * the static instance field.
 */
using UnityEngine;
using Logic.LPC;

[UnityEngine.SerializeField]
public class GameConfig_newbie_talk_sound : GameConfigBase
{
    public static GameConfig_newbie_talk_sound instance;
    public GameConfig_newbie_talk_sound()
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
            return "int sound_id,string sound_name,int content_speed";
        }
    }
}
