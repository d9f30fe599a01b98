/*
 * Config table mapping a class_id to an equip_type and name for pet equipment. Awake stores the
 * object in the static instance field.
 */
using UnityEngine;
using Logic.LPC;

[UnityEngine.SerializeField]
public class GameConfig_pet_equip_type : GameConfigBase
{
    public static GameConfig_pet_equip_type instance;

    public GameConfig_pet_equip_type()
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
            return "int class_id,string equip_type,string name";
        }
    }
}
