/*
 * Builds the battle map's fighter markers in a deferred call. Ten copies of prefab go under each
 * side's numbered anchors, initialised with side 1 for the other party, side 2 for the own party,
 * and slots 1 to 10. UpdateAll then refreshes them all at once.
 */
using UnityEngine;
using Logic;

public class MapFighter : MonoBehaviour
{
    public GameObject prefab; //MapFighterInfo

    void Awake()
    {
        Scheduler.Call(delegate()  // 临时方法，等logic初始化后初始化界面
        {
            // 别人方
            for (int i = 1; i <= 10; i++)
            {
                GameObject ob = GameObjectLoader.InstantiateLayer(prefab, U3DUtil.FindChild(gameObject, "RB/攻击方/" + i).transform);
                ob.SetActive(true);
                ob.GetComponent<MapFighterInfo>().Init(1, i);
            }
            // 自己方
            for (int i = 1; i <= 10; i++)
            {
                GameObject ob = GameObjectLoader.InstantiateLayer(prefab, U3DUtil.FindChild(gameObject, "LT/防守方/" + i).transform);
                ob.SetActive(true);
                ob.GetComponent<MapFighterInfo>().Init(2, i);
            }
            MapFighterInfo.UpdateAll();
        });
    }
    
}
