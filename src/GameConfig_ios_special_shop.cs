/*
 * Config table with id, sort, icon and attrib_name columns; NewRow binds each row to this table,
 * and Awake stores the object in the static instance field.
 */
using UnityEngine;
using Logic.LPC;

[UnityEngine.SerializeField]
public class GameConfig_ios_special_shop : GameConfigBase
{
    public static GameConfig_ios_special_shop instance;

    public GameConfig_ios_special_shop()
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
            return "int id, int sort, string icon, string attrib_name";
        }
    }
}
