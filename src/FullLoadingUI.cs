/*
 * Hides itself in Awake; StartDownLoad shows it and runs DownLoad as a coroutine owned by its
 * object. DownLoad requests every path listed by ResourcePreload at high priority and counts
 * finished callbacks. It shows the percentage each frame, then hides itself and calls DoEnterRoom.
 */
using System.Collections;
using UnityEngine;

/// <summary>
/// 进游戏时的整屏载入：先载入界面上 ResourcePreload 列出的资源，载完关掉界面再进房间；step 是进游戏的哪一步
/// </summary>
public class FullLoadingUI : MonoBehaviour
{
    public enum Step
    {
        新手开始,
        新手1结束,
        进入主城,
        进入试炼塔,
        第一次进入副本,
    }

    public static FullLoadingUI instance;
    public Step step;
    public UILabel progress;

    void Awake()
    {
        instance = this;
        gameObject.SetActive(false);
    }

    public static void StartDownLoad()
    {
        // Needs Awake to have run, as instance is set only there.
        instance.gameObject.SetActive(true);
        Coroutine.DispatchService(instance.DownLoad(), instance.gameObject);
    }

    IEnumerator DownLoad()
    {
        ResourcePreload preload = GetComponent<ResourcePreload>();
        string[] list = preload == null || preload.resources == null ? new string[0] : preload.resources;
        int done = 0;
        foreach (string path in list)
            ResourceCtr.DownLoad(path, delegate(Object ob) { done++; }, ResourceCtr.PRIORITY.HIGHT);
        while (done < list.Length)
        {
            if (progress != null)
                progress.text = (done * 100 / list.Length) + "%";
            yield return null;
        }
        gameObject.SetActive(false);
        Client.MsgCB.DoEnterRoom();
    }
}
