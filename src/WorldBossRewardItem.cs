/*
 * Fills one row of a world-boss reward list. SetItem stores the index and state, then sets the
 * color, info text and reward icons in that order. SetColor must come first, because the other two
 * steps prefix their text with its color tag. In world-boss state the row shows localized text
 * keyed by index. Otherwise it works as a rank row: -1 hides it, 11 shows the killer, 12 shows the
 * join reward only while the boss is not open, and other indexes show the matching topInfo entry.
 */
using UnityEngine;
using Logic;
using Logic.LPC;

public class WorldBossRewardItem : MonoBehaviour {

    public static int STATE_RANK = 1;
    /// <summary>
    /// Left unassigned, so it is 0 and differs from STATE_RANK's 1.
    /// </summary>
    public static int STATE_WORLDBOSS;

    public UILabel lbInfo;
    public UILabel lbRewardNum1, lbRewardNum2;
    public UITexture iconHead;
    public UISprite iconReward1, iconReward2;

    public GameObject joinReward;
    public GameObject lastAttackReward;
    public GameObject rank;

    private int index;
    private int state;

    private  int iconNum1;
    private  int iconNum2;
    private string iconPath1;
    private string iconPath2;
    private string color;



    private void SetResource()
    {
                   
    }

    public void SetItem(int index, int state)
    {
        SetResource();
        this.index = index;
        this.state = state;

        SetColor();
        SetInfo();
        SetReward();
    }

    /// <summary>
    /// Ranks 1 to 3 get their own color tags; every other index, including -1, 11 and 12, gets the
    /// default tag.
    /// </summary>
    private void SetColor()
    {
        switch (index)
        {
            case 1:
                color = "[ffc75a]";
                break;
            case 2:
                color = "[b6ff83]";
                break;
            case 3:
                color = "[46bfb8]";
                break;
            default:
                color = "[d9d9d9]";
                break;
        }
    }

    private void SetInfo()
    {
        if (state == STATE_WORLDBOSS)
            lbInfo.text = color + L.@_("WorldBoss_1" + index);
        else
        {
            switch (index)
            {
                case -1: 
                    gameObject.SetActive(false);
                    break;
                case 11:
                    gameObject.SetActive(true);
                    SetUserInfo(Logic.WorldBossManager.killerInfo);
                    lastAttackReward.SetActive(true);
                    if (rank != null)
                        rank.SetActive(false);
                    break;
                case 12:
                    if (!Logic.WorldBossManager.IsOpen())
                    {
                        lbInfo.text = L.WorldBoss_23;
                        ResourceCtr.DownLoad("Textures/monsterIcon/monstericon_31015", iconHead, ResourceCtr.PRIORITY.NORMAL);
                        gameObject.SetActive(true);
                        joinReward.SetActive(true);
                        if (rank != null)
                            rank.SetActive(false);
                    }
                    else
                    {
                        gameObject.SetActive(false);
                    }
                    break;
                default:
                    gameObject.SetActive(true);
                    // topInfo is zero-based, so rank index 1 reads entry 0.
                    SetUserInfo(Logic.WorldBossManager.topInfo.AsArray[index - 1]);
                    break;
            }
        }
    }

    private void SetUserInfo(LPCValue userInfo)
    {
        string name = userInfo.AsMapping["user_name"].AsString;
        string style = PlayerStyle.DescCN(userInfo.AsMapping["user_style"].AsInt);
        int lv = userInfo.AsMapping["user_level"].AsInt;
        int score = userInfo.AsMapping["score"].AsInt;
        // The damage share is score divided by bossTotalHp times 100, shown with two decimals. For
        // example, a score of 2500 against 100000 HP shows "2.50".
        lbInfo.text = color + string.Format(L.WorldBoss_22, name, style, lv, score, ((float)score / (float)WorldBossManager.bossTotalHp * 100).ToString("F2"));

        string ICON_PATH = string.Empty;
        // A positive portrait_id selects the portrait icon; otherwise the icon follows user_style.
        if (userInfo.AsMapping.ContainsKey("portrait_id") && userInfo.AsMapping["portrait_id"].AsInt > 0)
        {
            ICON_PATH = TextureLoader.GetPlayerPortraitIcon(userInfo.AsMapping["portrait_id"].AsInt);
        }
        else
        {
            ICON_PATH = TextureLoader.GetPlayerSmallIcon(userInfo.AsMapping["user_style"].AsInt);
        }
        ResourceCtr.DownLoad(ICON_PATH, iconHead, ResourceCtr.PRIORITY.NORMAL);
    }

    /// <summary>
    /// Index -1 shows no reward. In world-boss state the index is passed to the bonus formula
    /// directly. In rank state it maps to a bonus tier: 1 to 3 use their own index, 4 to 10 share
    /// tier 4, 11 uses 6 and 12 uses 5. Any other index returns without touching the labels.
    /// </summary>
    private void SetReward()
    {
        if (index == -1) return;
        LPCValue value = LPCValueFactory.Create();
        if (state == STATE_WORLDBOSS)
        {
            value = ScriptM.Formula<LPCValue>("CALC_WORLDBOSS_BONUS", WorldBossManager.bossId, index);
        }
        else
        {
            if (1 <= index && index <= 3)
            {
                value = ScriptM.Formula<LPCValue>("CALC_WORLDBOSS_BONUS", WorldBossManager.bossId, index);
            }
            else if (4 <= index && index <= 10)
            {
                value = ScriptM.Formula<LPCValue>("CALC_WORLDBOSS_BONUS", WorldBossManager.bossId, 4);
            }
            else if (index == 11)
            {
                value = ScriptM.Formula<LPCValue>("CALC_WORLDBOSS_BONUS", WorldBossManager.bossId, 6);
            }
            else if (index == 12)
            {
                value = ScriptM.Formula<LPCValue>("CALC_WORLDBOSS_BONUS", WorldBossManager.bossId, 5);
            }
            else
            {
                return;
            }

        }

        // Only the first two entries of the formula result are shown, so it needs at least two
        // entries with num and icon.
        lbRewardNum1.text = color + "x" + value.AsArray[0].AsMapping["num"].AsInt;
        lbRewardNum2.text = color + "x" + value.AsArray[1].AsMapping["num"].AsInt;
        iconReward1.spriteName = value.AsArray[0].AsMapping["icon"].AsString;
        iconReward2.spriteName = value.AsArray[1].AsMapping["icon"].AsString;
    }
}
