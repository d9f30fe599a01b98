/*
 * Draws a debug grid of terrain tiles with Debug.DrawLine when cellDraw is set and a map is
 * loaded, using one cell of 1/12 world unit. Each blocked tile gets a red diagonal at the point
 * Terrain.TerrainToWorldPos gives for it.
 */
using UnityEngine;

[ExecuteInEditMode]
class DrawMapCell : MonoBehaviour
{
    /// <summary>
    /// Set in the inspector; while false, nothing is drawn.
    /// </summary>
    public bool cellDraw;

    void Update()
    {
        Scheduler.Call(()=>
        {
            if (!cellDraw || Terrain.mapId == -1)
                return;
            float cellLen = 1f / 12f;
            for (int i = 0; i < Terrain.width; i++)
            {
                Debug.DrawLine(new Vector3(i * cellLen, Terrain.height * cellLen, 0),
                    new Vector3(i * cellLen, 0, 0), Color.gray);
            }
            for (int i = 0; i < Terrain.height; i++)
            {
                Debug.DrawLine(new Vector3(0, i * cellLen, 0),
                    new Vector3(Terrain.width * cellLen, i * cellLen, 0), Color.gray);
            }
            for (int i = 0; i < Terrain.width; i++)
            {
                for (int j = 0; j < Terrain.height; j++)
                {
                    LogicPos pos = new LogicPos(i, j);
                    if (Terrain.IsBlock(pos))
                    {
                        Vector3 p = Terrain.TerrainToWorldPos(pos);
                        // The diagonal runs from half a cell up-right to half a cell down-left of
                        // the tile's world point, so it crosses the cell centred on that point.
                        Debug.DrawLine(
                            new Vector3(p.x + cellLen / 2, p.y + cellLen / 2, 0),
                            new Vector3(p.x - cellLen / 2, p.y - cellLen / 2, 0), Color.red);
                    }
                }
            }
        });

    }
}
