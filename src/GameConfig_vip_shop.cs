/*
 * Config table of VIP shop goods for each platform: VIP level, slot, cost, buy limit, container
 * requirement, bonus, icon, color, record id, daily reset flag and price.
 */
using UnityEngine;
using Logic.LPC;

[UnityEngine.SerializeField]
public class GameConfig_vip_shop : GameConfigBase
{
    public static GameConfig_vip_shop instance;

    public GameConfig_vip_shop()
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
            return "string platform,int id,string name,int vip_level,int pos,string cost,int buy_limit,int container_require,string bonus_arg,string icon,int color,string desc_script,int record_id,int daily_clear,int prime_price";
        }
    }
}
