/*
 * Config table of attack animation settings for each model and group. Each phase has an animation
 * name plus trail, shader and slowmotion flags.
 */
using UnityEngine;
using Logic.LPC;

[UnityEngine.SerializeField]
public class GameConfig_model_animation : GameConfigBase
{
    public static GameConfig_model_animation instance;
    public GameConfig_model_animation()
    {
    }

    public override IRow NewRow()
    {
        return new IRow(this);
    }

    void Awake() {
         instance = this;
     }

    /// <summary>
    /// Phases run in this column order: prepare, close_to, attack_start, attack_hit, back,
    /// back_end. They are followed by normal, close_speed, back_move_speed and hide_weapon.
    /// </summary>
    public override string desc
    {
        get
        {
            return "int model_id,string group_name,string prepare,int prepare_trail,int prepare_shader,int prepare_slowmotion,string close_to,int close_to_trail,int close_to_shader,int close_to_slowmotion,string attack_start,int attack_start_trail,int attack_start_shader,int attack_start_slowmotion,string attack_hit,int attack_hit_trail,int attack_hit_shader,int attack_hit_slowmotion,string back,int back_trail,int back_shader,int back_slowmotion,string back_end,int back_end_trail,int back_end_shader,int back_end_slowmotion,string normal,int close_speed,int back_move_speed,int hide_weapon";
        }
    }
}
