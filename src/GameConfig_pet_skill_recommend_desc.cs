/*
 * Config table pairing a class_id with a recommended skill description string. Awake stores the
 * object in the static instance field.
 */
using UnityEngine;
using Logic.LPC;

[UnityEngine.SerializeField]
public class GameConfig_pet_skill_recommend_desc : GameConfigBase
{
    public static GameConfig_pet_skill_recommend_desc instance;

    public GameConfig_pet_skill_recommend_desc()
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
            return "int class_id,string desc";
        }
    }
}
