/// <summary>
/// 拼图活动的种类
/// </summary>
public enum JigsawActivityType
{
    GangMedal,
    Tournament,
    CrossWar,
    Qualify,
    WorldCup,
}
