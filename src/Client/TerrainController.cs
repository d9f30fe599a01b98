/*
 * Derives the loaded terrain's extent from Terrain's size in cells. Each half-length is cells
 * times CELL divided by two, and center sits at those half-lengths; for example, a width of 100
 * cells with a CELL of 2 gives an extentX of 100. readyForWork is true only while Terrain.mapId is
 * not -1.
 */
using UnityEngine;

namespace Client
{
    /// <summary>
    /// 载入的地形（Terrain）的范围：中心和两个方向的半长。FollowController 让镜头在地面上（x、z）跟随，
    /// 地形的行（Terrain 的 y）就是它的 z；没有载入地形时 readyForWork 为假
    /// </summary>
    public static class TerrainController
    {
        public static bool readyForWork
        {
            get { return Terrain.mapId != -1; }
        }

        public static float extentX
        {
            get { return Terrain.width * Terrain.CELL / 2; }
        }

        public static float extentZ
        {
            get { return Terrain.height * Terrain.CELL / 2; }
        }

        public static Vector3 center
        {
            get { return new Vector3(extentX, 0f, extentZ); }
        }
    }
}
