/*
 * Runs A* on a byte grid with eight-way moves. The open set is a dictionary scanned for the lowest
 * f, and cells are keyed by y times the grid's first dimension plus x. Neighbours that are
 * blocked, off-grid or closed are skipped. Search stops at the first expanded cell within reach of
 * the goal and returns the parent chain from there to the start, or null when the open set runs
 * dry.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 格子上的A*寻路（八方向），grid 里非0的格子走不通；走到离终点不超过 reach 格就算到了。
/// 结果从终点排到起点
/// </summary>
public class PathFinder
{
    byte[,] grid;

    public PathFinder(byte[,] grid)
    {
        this.grid = grid;
    }

    bool Free(int x, int y)
    {
        return x >= 0 && y >= 0 && x < grid.GetLength(0) && y < grid.GetLength(1) && grid[x, y] == 0;
    }

    static float Distance(int x1, int y1, int x2, int y2)
    {
        return Mathf.Sqrt((x1 - x2) * (x1 - x2) + (y1 - y2) * (y1 - y2));
    }

    public List<PathFinderNode> FindPath(LogicPos from, LogicPos to, float reach)
    {
        Dictionary<int, PathFinderNode> open = new Dictionary<int, PathFinderNode>();
        HashSet<int> closed = new HashSet<int>();
        int w = grid.GetLength(0);
        // The start has g 0 and f equal to its straight-line distance, e.g. 5 from (0,0) to (3,4).
        PathFinderNode start = new PathFinderNode { X = from.x, Y = from.y, f = Distance(from.x, from.y, to.x, to.y) };
        open[start.Y * w + start.X] = start;
        while (open.Count > 0)
        {
            PathFinderNode best = null;
            foreach (PathFinderNode n in open.Values)
                if (best == null || n.f < best.f)
                    best = n;
            // If the start is already within reach, the result holds just the start cell.
            if (Distance(best.X, best.Y, to.x, to.y) <= reach)
            {
                List<PathFinderNode> path = new List<PathFinderNode>();
                for (PathFinderNode n = best; n != null; n = n.parent)
                    path.Add(n);
                return path;
            }
            open.Remove(best.Y * w + best.X);
            closed.Add(best.Y * w + best.X);
            for (int dx = -1; dx <= 1; dx++)
                for (int dy = -1; dy <= 1; dy++)
                {
                    int x = best.X + dx, y = best.Y + dy, key = y * w + x;
                    if ((dx == 0 && dy == 0) || !Free(x, y) || closed.Contains(key))
                        continue;
                    // Straight steps cost 1 and diagonal steps about 1.414.
                    float g = best.g + Distance(0, 0, dx, dy);
                    PathFinderNode n;
                    // An open cell is only replaced when this route reaches it more cheaply.
                    if (open.TryGetValue(key, out n) && n.g <= g)
                        continue;
                    open[key] = new PathFinderNode { X = x, Y = y, parent = best, g = g, f = g + Distance(x, y, to.x, to.y) };
                }
        }
        return null;
    }
}
