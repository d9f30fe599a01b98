/*
 * A reward stored as two parallel lists: bonusValue[i] is the amount for bonusName[i]. The lists
 * are kept as passed.
 */
using System.Collections.Generic;

/// <summary>
/// 一份默认奖励：奖励名（gem、money……）和对应的数量
/// </summary>
public class DefaultBonus
{
    public List<string> bonusName;
    public List<int> bonusValue;

    public DefaultBonus(List<string> bonusName, List<int> bonusValue)
    {
        this.bonusName = bonusName;
        this.bonusValue = bonusValue;
    }
}
