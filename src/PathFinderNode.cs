/// <summary>
/// 寻路结果的一格
/// </summary>
public class PathFinderNode
{
    public int X;
    public int Y;
    public PathFinderNode parent;
    public float g;
    /// <summary>
    /// g plus straight-line distance to the goal; the lowest f expands first.
    /// </summary>
    public float f;
}
