/*
 * On press, converts the last UICamera hit point to a tile and asks UserMoveController to move the
 * player there through MoveToExit.
 */
using UnityEngine;
class ExitClickCtr : MonoBehaviour
{
    void OnPress(bool press)
    {
        if (Terrain.mapId == -1 || !press)
            return;
        //获取位置以后自动寻路
        LogicPos toPos = Terrain.WorldToTerrainPos(UICamera.lastHit.point);
        UserMoveController.instance.MoveToExit(toPos);
    }
}
