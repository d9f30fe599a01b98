/*
 * Config table pairing each item_type number with a description string. Awake stores the object in
 * the static instance field; a later Awake replaces it.
 */
using UnityEngine;
using Logic.LPC;

[UnityEngine.SerializeField]
public class GameConfig_item_type : GameConfigBase
{
    public static GameConfig_item_type instance;

    public GameConfig_item_type()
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
            return "int item_type,string desc";
        }
    }
}
