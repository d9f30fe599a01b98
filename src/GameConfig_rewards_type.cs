/*
 * Config table of reward types keyed by an English name, with a second display name and an icon.
 * FindByEnName reads through the static instance.
 */
using UnityEngine;
using Logic.LPC;

[UnityEngine.SerializeField]
public class GameConfig_rewards_type : GameConfigBase
{
    public static GameConfig_rewards_type instance;

    public GameConfig_rewards_type()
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
            return "string en_name,string ch_name,string icon";
        }
    }


    /// <summary>
    /// Returns the row whose en_name matches enName, or null while instance is unset.
    /// </summary>
    public static IRow FindByEnName(string enName)
    {
        if (instance==null){
            return null;
        }
        return instance.FindByKey("en_name",enName);
    }
}
