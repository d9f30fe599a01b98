/*
 * Holds one terrain grid in static fields and converts between grid cells and scene coordinates.
 * LoadTerrainInfo fills width, height and Data and sets mapId last; IsBlock and the two
 * conversions read them.
 */
using UnityEngine;

/// <summary>
/// 主城的地形格子：Resources 下的地形文件，第一行 "地图号 宽 高"，其后每行一排格子，1 是障碍；
/// 场景里一个单位是 12 格（CELL 是一格的边长），没有载入地形时 mapId 为 -1
/// </summary>
public static class Terrain
{
    public const float CELL = 1f / 12f;

    public static int mapId = -1;
    public static int width;
    public static int height;
    // [x, y]，1 为障碍
    public static byte[,] Data;

    public static void LoadTerrainInfo(string path)
    {
        string[] lines = Logic.FileUtil2.ReadResourceLines(path);
        if (lines.Length == 0)
        {
            mapId = -1;
            return;
        }
        string[] head = lines[0].Split(' ');
        width = int.Parse(head[1]);
        height = int.Parse(head[2]);
        Data = new byte[width, height];
        // Row y of the grid is line y+1 of the file; short files or short rows leave the remaining
        // cells 0, which means walkable.
        for (int y = 0; y < height && y + 1 < lines.Length; y++)
            for (int x = 0; x < width && x < lines[y + 1].Length; x++)
                Data[x, y] = (byte)(lines[y + 1][x] == '1' ? 1 : 0);
        mapId = int.Parse(head[0]);
    }

    // 地图外也算障碍
    public static bool IsBlock(LogicPos pos)
    {
        return pos.x < 0 || pos.y < 0 || pos.x >= width || pos.y >= height || Data[pos.x, pos.y] != 0;
    }

    public static Vector3 TerrainToWorldPos(LogicPos pos)
    {
        // Returns the cell centre: cell (3, 0) gives (3.5/12, 0.5/12, 0), about (0.292, 0.042, 0).
        return new Vector3((pos.x + 0.5f) * CELL, (pos.y + 0.5f) * CELL, 0f);
    }

    public static LogicPos WorldToTerrainPos(Vector3 pos)
    {
        // Flooring sends negative coordinates to negative cells, which IsBlock treats as blocked;
        // x 0.3 gives 0.3*12 = 3.6, so cell 3.
        return new LogicPos(Mathf.FloorToInt(pos.x / CELL), Mathf.FloorToInt(pos.y / CELL));
    }
}
