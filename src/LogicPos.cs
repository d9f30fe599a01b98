/// <summary>
/// 地形格子的坐标
/// </summary>
public struct LogicPos
{
    /// <summary>
    /// Cell column and row; ModelMoveCtr fills them by truncating world coordinates.
    /// </summary>
    public int x;
    public int y;

    public LogicPos(int x, int y)
    {
        this.x = x;
        this.y = y;
    }
}
