/*
 * A checkbox row in the raffle settings whose label describes one repeat count, read from the tail
 * of itemId. Items with isMutex share one static lastItem, so selecting a mutex item unticks the
 * previously selected one. A stored PlayerPrefs value under itemId restores the tick, with 1
 * meaning selected.
 */
using Logic;
using UnityEngine;

public class RaffleSettingItem : MonoBehaviour
{
    private static RaffleSettingItem lastItem;

    public UILabel content;

    public CheckBox box;

    public string itemId;

    public bool selected;

    public bool isMutex;

    void Start()
    {
        Scheduler.Call(() =>
            {
                // The handler is attached before the stored value is applied, so any event raised
                // by that assignment already reaches it.
                box.OnBoxSelectedEvent += (bool isSelected) =>
                {
                    selected = isSelected;
                    if (selected && isMutex)
                    {
                        if (null != RaffleSettingItem.lastItem && this != RaffleSettingItem.lastItem)
                        {
                            RaffleSettingItem.lastItem.box.IsSelected = false;
                        }
                        RaffleSettingItem.lastItem = this;
                    }
                };
                SetContent();
                if (!string.IsNullOrEmpty(itemId) && PlayerPrefs.HasKey(itemId))
                {
                    box.IsSelected = 1 == PlayerPrefs.GetInt(itemId) ? true : false;
                }
            });
    }

    public void SetContent()
    {
        if (string.IsNullOrEmpty(itemId)) return;
        int times = GetGambelTimes(itemId);

        // Counts 0 and 1 get fixed texts. Larger counts look up the cost formula, falling back to
        // a cost of 0 and the default tag when it returns null.
        if (0 == times)
        {
            content.text = "[ffc75a]" + L.RaffleSettingItem_1;
            return;
        }
        if (1 == times)
        {
            content.text = "[ffc75a]" + L.RaffleSettingItem_2;
            return;
        }

        int coinnum = 0;
        string tag = L.RaffleSettingItem_3;

        LPCValue bonus_cost = ScriptM.Formula<LPCValue>("CALC_INSTANCE_GAMBEL_COST", times);
        if (null != bonus_cost)
        {
            coinnum = bonus_cost.AsMapping["cost"].AsInt;
            tag = bonus_cost.AsMapping["tag"].AsString;
        }

        content.text = string.Format(L.RaffleSettingItem_4, times, coinnum, tag);
    }

    /// <summary>
    /// 设置是否点亮
    /// </summary>
    public void SetGo(bool isSelected)
    {
        this.box.go.gameObject.SetActive(isSelected);
    }

    /// <summary>
    /// 获取重复参与指定奖励的次数
    /// </summary>
    /// <returns></returns>
    private int GetGambelTimes(string key)
    {
        // itemId is expected to be the user name, one separator character and then a number. For a
        // name of length 3 and the key "abc_5", the length is 4 and the parsed count is 5. A
        // non-numeric tail yields 0, and a key shorter than the prefix throws.
        int times = 0;
        int length = Logic.ME.user.GetName().Length + 1;
        string timesString = key.Substring(length);
        int.TryParse(timesString, out times);
        return times;
    }
}
