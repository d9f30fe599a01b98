/// <summary>
/// 切换场景时的载入界面
/// </summary>
public class CommonLoading
{
    public static CommonLoading New()
    {
        return new CommonLoading();
    }
}
