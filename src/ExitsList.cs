/*
 * Holds a scene-wide array of exit objects and a parallel toMapName array, with the last created
 * instance exposed as Instance.
 */
using UnityEngine;
using System.Collections.Generic;

public class ExitsList : MonoBehaviour
{
    public GameObject[] exits;
    public string[] toMapName;
    static ExitsList instance;
    public static ExitsList Instance
    {
        get
        {
            return instance;
        }
    }
    void Awake()
    {
        instance = this;
    }

    public void AddExit(GameObject ob)
    {
        // Rebuilds the array through a List, so references to the old array are not updated;
        // duplicates are ignored here and absent objects in RemoveExit.
        List<GameObject> list = new List<GameObject>(exits);
        if(list.Contains(ob))
        {
            return ;
        }
        list.Add(ob);
        exits = list.ToArray();
    }

    public void RemoveExit(GameObject ob)
    {
        List<GameObject> list = new List<GameObject>(exits);
        if (!list.Contains(ob))
        {
            return;
        }
        list.Remove(ob);
        exits = list.ToArray();
    }
}
