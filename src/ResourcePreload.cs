/*
 * Persists across scene loads. One second after starting, it queues each non-empty path in
 * resources for a low-priority download and discards the loaded object.
 */
using System.Collections;
using UnityEngine;
public class ResourcePreload : MonoBehaviour
{
    public string[] resources = null;

    void Awake()
    {
        //只需要在主游戏场景下使用
        DontDestroyOnLoad(gameObject);
    }

    IEnumerator Start()
    {
        yield return new WaitForSeconds(1f);
        foreach (string path in resources)
        {
            if (string.IsNullOrEmpty(path)) continue;
            ResourceCtr.DownLoad(path, delegate(Object ob) { }, ResourceCtr.PRIORITY.LOW, 300);
        }
    }
}
