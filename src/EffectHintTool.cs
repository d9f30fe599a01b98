/*
 * Keeps one hint effect per component. AttachEffect loads a prefab by path through ResourceCtr and
 * instantiates it under the parent when loading finishes; DetachEffect destroys it. The loads
 * counter voids pending loads, so a callback from an earlier attach or detach does nothing.
 * AddEffects skips loads and path, so several one-shot effects can pile up. Destroy removes the
 * effect and the component at once.
 */
using UnityEngine;

/// <summary>
/// 挂在按钮上的提示光效
/// </summary>
public class EffectHintTool : MonoBehaviour
{
    const string DEFAULT_EFFECT = "EffectPrefabs/ef_ui_008_1";

    public GameObject effectOb;
    string path;
    int loads;  // 挂上或去掉一次加一：再挂或去掉时，前一次还没载入完的光效不再挂上

    public static EffectHintTool Get(GameObject go)
    {
        return U3DUtil.Get<EffectHintTool>(go);
    }

    // 去掉按钮上的提示光效（连同这个组件，立即去掉：同一帧里再挂的光效挂在新组件上，不留在要销毁的组件下没人能去掉）
    public static void Destroy(GameObject go)
    {
        EffectHintTool tool = go == null ? null : go.GetComponent<EffectHintTool>();
        if (tool == null) return;
        tool.DetachEffect();
        Object.DestroyImmediate(tool);
    }

    public void AttachEffect(string path, Transform parent)
    {
        AttachEffect(path, parent, Vector3.zero);
    }

    public void AttachEffect(string path, Transform parent, Vector3 localPosition)
    {
        AttachEffect(path, parent, localPosition, Vector3.one);
    }

    public void AttachEffectAsScale(string path, Transform parent, Vector3 localScale)
    {
        AttachEffect(path, parent, Vector3.zero, localScale);
    }

    public void AttachEffect(string path, Transform parent, Vector3 localPosition, Vector3 localScale)
    {
        // Asking again for the effect already shown does nothing. A different path, or the same
        // path still loading, restarts the load.
        if (effectOb != null && this.path == path) return;
        DetachEffect();
        this.path = path;
        // Captured for the callback: attach with loads 0, then a detach makes loads 1, so the late
        // callback sees 1 != 0 and skips.
        int load = loads;
        ResourceCtr.DownLoad(path, delegate(Object ob)
        {
            // this == null is Unity's check, true once the component is destroyed.
            if (this == null || loads != load || ob == null) return;
            effectOb = GameObjectLoader.InstantiateLayer(ob as GameObject, parent);
            effectOb.transform.localPosition = localPosition;
            effectOb.transform.localScale = localScale;
        });
    }

    // 按钮上默认的提示光效
    public void ShowEffect()
    {
        ShowEffect(null);
    }

    // parent 为空时挂在自己下面
    public void ShowEffect(Transform parent)
    {
        AttachEffect(DEFAULT_EFFECT, parent ?? transform);
    }

    public void Play()
    {
        Play(DEFAULT_EFFECT);
    }

    public void Play(string path)
    {
        AttachEffect(path, transform);
    }

    // 一次性的光效，可以同时有几个；effectOb 是最近的一个
    public void AddEffects(string path, Transform parent)
    {
        ResourceCtr.DownLoad(path, delegate(Object ob)
        {
            if (this != null && ob != null)
                effectOb = GameObjectLoader.InstantiateLayer(ob as GameObject, parent);
        });
    }

    public void DetachEffect()
    {
        // Incremented first, so any load still pending for this component is voided.
        loads++;
        path = null;
        if (effectOb != null) Object.Destroy(effectOb);
        effectOb = null;
    }
}
