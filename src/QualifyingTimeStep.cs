/// <summary>
/// 排位赛的阶段
/// </summary>
public enum QualifyingTimeStep
{
    None,
    SignUp,
    Round1,
    Rest,
    Round2,
    End,
}
