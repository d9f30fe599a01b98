/*
 * Gathers every WorldMapItem under this object, inactive ones included, into a new list on each
 * read.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 一张世界地图上的所有入口
/// </summary>
public class WorldMapList : MonoBehaviour
{
    public List<WorldMapItem> itemList
    {
        get { return new List<WorldMapItem>(GetComponentsInChildren<WorldMapItem>(true)); }
    }
}
