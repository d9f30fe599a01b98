/*
 * Config table of skill book rows (skill_id, group, rarity, sort, floor); Awake stores the object
 * in the static instance field.
 */
using UnityEngine;
using Logic.LPC;

[UnityEngine.SerializeField]
public class GameConfig_ios_skill_books : GameConfigBase
{
    public static GameConfig_ios_skill_books instance;

    public GameConfig_ios_skill_books()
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
            return "int skill_id,string group,int rarity,int sort,int floor";
        }
    }

    /// <summary>
    /// Returns the row whose skill_id equals id, or null while no table object has run Awake.
    /// </summary>
    public static IRow FindById(int id)
    {
        if (instance==null){
            return null;
        }
        return instance.FindByKey("skill_id",id);
    }
}
