/*
 * Turns a start and goal tile into a tile path by running PathFinder over Terrain.Data. It returns
 * null when no map is loaded, no path is found or any exception is thrown. When the goal is
 * blocked, HasFreeCell tests ever wider square rings around it until one holds a free tile, and
 * that ring radius is added to the slack value passed to PathFinder.FindPath.
 */
using UnityEngine;
using System.Collections.Generic;
public static class AStar
{
    public static LogicPos[] FindPath(LogicPos _from, LogicPos _to)
    {
        try
        {
            if (Terrain.mapId == -1)
                return null;
            int avoidRadius = 0;
            int toX = (int)_to.x;
            int toY = (int)_to.y;
            if (Terrain.IsBlock(_to))
            {
                avoidRadius = 1;
                // Example: if the goal is walled in but has a free tile two steps away, the loop
                // stops at avoidRadius 2; reaching 10 gives up with null.
                while (!HasFreeCell(toX, toY, avoidRadius))//搜索可用位置
                {
                    avoidRadius++;
                    if (avoidRadius >= 10)
                        return null;
                }
            }
            PathFinder path = new PathFinder(Terrain.Data);
            // The third argument is 0.01 for an open goal and grows by one for each ring searched
            // around a blocked goal.
            List<PathFinderNode> nodeList = path.FindPath(_from, _to, 0.01f + avoidRadius);
            if (nodeList == null)
            {
                Debug.Log("无法找到路径");
                return null;
            }
            // The nodes are reversed and the last one is dropped: with 4 nodes, list[2]=nodes[0],
            // list[1]=nodes[1], list[0]=nodes[2], and nodes[3] is left out. An empty node list
            // gives a negative array size, which throws and lands in the catch, so the method
            // returns null.
            LogicPos[] list = new LogicPos[nodeList.Count - 1];
            for (int i = nodeList.Count - 1; i > 0; i--)
            {
                PathFinderNode node = nodeList[nodeList.Count - i - 1];
                list[i - 1] = new LogicPos(node.X, node.Y);
            }
            return list;
        }
        catch
        {
            return null;
        }
    }

    /// <summary>
    /// Checks only the ring of the square with side 2*radius+1 centred on (x,y): the top and bottom
    /// rows in full, then the left and right columns without the corners already covered.
    /// </summary>
    static bool HasFreeCell(int x, int y, int radius)
    {
        for (int k = -radius; k <= radius; k++)
        {
            if (!Terrain.IsBlock(new LogicPos(x + k, y + radius)) ||
                !Terrain.IsBlock(new LogicPos(x + k, y - radius)))
                return true;
        }
        for (int k = 1 - radius; k < radius; k++)
        {
            if (!Terrain.IsBlock(new LogicPos(x - radius, y + k)) ||
                !Terrain.IsBlock(new LogicPos(x + radius, y + k)))
                return true;
        }
        return false;
    }
}
