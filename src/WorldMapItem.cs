/*
 * Awake registers the click handler through the overridable initOnAwake. A click opens
 * InstancePanel2 for instanceName and records it as WorldMapControl.lastInstance. SetVisible
 * decides whether the entry shows and lets subclasses draw the icon through SetIcon, which does
 * nothing here.
 */
using UnityEngine;

/// <summary>
/// 世界地图上的一个入口：在第几页，对应哪个章节（instanceName），点了进入（精英章节按精英副本进，野外探险按野外进）
/// </summary>
public class WorldMapItem : MonoBehaviour
{
    public int page = 1;
    public int index;
    public string instanceName;
    public bool isActive;
    public UITexture icon;      // 入口的图标，SetIcon 换上它的图

    void Awake()
    {
        initOnAwake();
    }

    protected virtual void initOnAwake()
    {
        UIEventListener.Get(gameObject).onClick = OnClickEventHandler;
    }

    protected virtual void OnClickEventHandler(GameObject sender)
    {
        // The moor check comes first, so a name that is both moor and elite opens as wilderness;
        // otherwise elite, else normal.
        InstancePanel2.Show(instanceName, Logic.InstanceM.isMoorInstance(instanceName) ? Logic.InstanceM.InstanceType.WILDERNESS
            : Logic.InstanceM.IsEliteInstance(instanceName) ? Logic.InstanceM.InstanceType.Elite : Logic.InstanceM.InstanceType.NORMAL);
        WorldMapControl.lastInstance = instanceName;
    }

    // 显示出来，章节没解锁的不显示
    public virtual void SetVisible()
    {
        // An entry with no instance name always shows.
        isActive = string.IsNullOrEmpty(instanceName) || Logic.InstanceM.ChapterEnable(instanceName);
        gameObject.SetActive(isActive);
        if (isActive)
            SetIcon(instanceName);
    }

    public virtual void SetIcon(string instanceName)
    {
    }
}
