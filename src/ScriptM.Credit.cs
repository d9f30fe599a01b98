/*
 * Declares static scratch fields that are shared by every ScriptM call, so their values persist
 * between calls; reward starts as an empty LPC array.
 */
using Logic.LPC;

// 积分奖励礼包（set*Packet）拼说明时用的字段
public partial class ScriptM
{
    static string name, need, explain, rewards, item1, item2, item3, item4, item5, item6;
    static int cnt2, cnt3, cnt4, cnt5, cnt6;
    static int myCredit, secondCredit, thirdCredit;
    static string secondName, thirdName;
    static LPCValue reward = LPCValueFactory.CreateArray();
}
