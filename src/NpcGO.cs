/*
 * Builds a named holder under parent with the model inside it, and gives both the NpcGO and the
 * model's CharModel the rid from dbase. The shorter overload passes model_id; the other lets a
 * caller pass -1 to resolve the model from class_id.
 */
using UnityEngine;
using Logic;

/// <summary>
/// 场景里NPC（或怪物）的模型：挂在 parent 下一个以 rid 命名的点上，模型上有 CharModel 可按 rid 找到
/// </summary>
public class NpcGO : MonoBehaviour
{
    public string rid;

    public static NpcGO Create(Dbase dbase, Transform parent, GameObject prefab)
    {
        return Create(dbase, parent, prefab, dbase.Query<int>("model_id"));
    }

    // modelId 为 -1 时按 class_id 找模型
    public static NpcGO Create(Dbase dbase, Transform parent, GameObject prefab, int modelId)
    {
        GameObject holder = new GameObject(dbase.Query<string>("name", dbase.Query<string>("rid", "npc")));
        holder.transform.parent = parent;
        GameObject model = prefab != null ? GameObjectLoader.Instantiate(prefab, holder.transform) : new GameObject("model");
        // Repeated so the empty fallback object also ends up under the holder.
        model.transform.parent = holder.transform;
        NpcGO npc = U3DUtil.Get<NpcGO>(model);
        npc.rid = dbase.Query<string>("rid");
        CharModel charModel = U3DUtil.Get<CharModel>(model);
        charModel.rid = npc.rid;
        charModel.modelID = modelId == -1 ? ModelM.GetModelID(dbase.Query<int>("class_id")) : modelId;
        return npc;
    }
}
