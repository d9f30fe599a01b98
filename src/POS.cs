/// <summary>
/// 位置字符串 "x,y,z"
/// </summary>
public static class POS
{
    public static void Read(string pos, out int x, out int y, out int z)
    {
        // A null string reads as empty; parts beyond the third are ignored and missing parts give
        // 0, so "5,7" yields z = 0.
        string[] v = (pos ?? string.Empty).Split(',');
        x = v.Length > 0 ? Logic.GameUtil.atoi(v[0]) : 0;
        y = v.Length > 1 ? Logic.GameUtil.atoi(v[1]) : 0;
        z = v.Length > 2 ? Logic.GameUtil.atoi(v[2]) : 0;
    }
}
