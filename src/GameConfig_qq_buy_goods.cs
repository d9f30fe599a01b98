/*
 * Config table of purchasable goods: name, icon, count, price, combined flag, two description
 * strings and a picture address column. Awake sets the static instance.
 */
using UnityEngine;
using Logic.LPC;

[UnityEngine.SerializeField]
public class GameConfig_qq_buy_goods : GameConfigBase
{
    public static GameConfig_qq_buy_goods instance;

    public GameConfig_qq_buy_goods()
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
            return "int id,string name,int icon,int num,int buy_price,int combined,string qq_desc,string local_desc,string pic_url";
        }
    }
}
