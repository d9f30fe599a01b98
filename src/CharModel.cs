/*
 * Keeps a static registry from rid to model so other code can find a character's model. A model
 * registers in Start and, on destroy, removes itself only if it is still the registered one, so a
 * newer model for the same rid is not dropped.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 场景里一个角色的模型：按 rid 登记，可以按 rid 找到
/// </summary>
public class CharModel : MonoBehaviour
{
    static Dictionary<string, CharModel> models = new Dictionary<string, CharModel>();

    public string rid;
    public int modelID;

    void Start()
    {
        if (!string.IsNullOrEmpty(rid))
            models[rid] = this;
    }

    void OnDestroy()
    {
        CharModel m;
        if (rid != null && models.TryGetValue(rid, out m) && m == this)
            models.Remove(rid);
    }

    public static CharModel FindModel(string rid)
    {
        CharModel m;
        // The m != null check uses Unity's overloaded equality, so a destroyed model that is still
        // registered reads as missing.
        return rid != null && models.TryGetValue(rid, out m) && m != null ? m : null;
    }

    public static implicit operator GameObject(CharModel m)
    {
        return m == null ? null : m.gameObject;
    }

    // 副本地图上玩家模型的位置：模型的父物体（移动的那个点）所在处
    public static Vector3 CalcInstancePosition(string rid)
    {
        // A null rid means the local player.
        CharModel m = FindModel(rid ?? Logic.ME.GetRid());
        if (m == null)
            return Vector3.zero;
        return m.transform.parent != null ? m.transform.parent.position : m.transform.position;
    }
}
