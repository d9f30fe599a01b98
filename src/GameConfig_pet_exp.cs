/*
 * Config table pairing each level with an exp value. Awake stores the object in the static
 * instance field.
 */
using UnityEngine;
using Logic.LPC;

[UnityEngine.SerializeField]
public class GameConfig_pet_exp : GameConfigBase
{
    public static GameConfig_pet_exp instance;

    public GameConfig_pet_exp()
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
            return "int level,int exp";
        }
    }
}
