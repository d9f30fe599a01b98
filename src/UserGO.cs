/*
 * Creates and tags the player's model in a scene. LoadOnEnter hooks a one-shot scene-loaded
 * handler that resolves the parent and loads the model for the player's class. It hands the model
 * to Create, which names the object by rid and ensures UserGO and CharModel are on it with the
 * same rid.
 */
using UnityEngine;
using Logic;

/// <summary>
/// 场景里玩家的模型：记着是哪个玩家
/// </summary>
public class UserGO : MonoBehaviour
{
    public string rid;

    // 进入城市、副本、任务副本的场景：场景载入后载入玩家的模型，放在 point 给出的场景里玩家走动的点下
    public static void LoadOnEnter(System.Func<Transform> point)
    {
        SceneHook loaded = null;
        loaded = delegate(string scene)
        {
            // The handler unsubscribes itself first, so it runs for one scene load only; loaded is
            // declared before assignment so the delegate can refer to itself.
            SceneM.eventLoaded -= loaded;
            // point is called only after loading, when the scene's objects exist.
            Transform parent = point();
            if (!ME.isInGame || parent == null)
                return;
            PhoneTool.LoadModel(ModelM.GetModelByClassID(ME.user.GetClassID()), delegate(Object prefab)
            {
                // The model loads asynchronously, and the parent may be destroyed by then.
                if (parent != null)
                    Create(ME.user, parent, prefab as GameObject);
            });
        };
        SceneM.eventLoaded += loaded;
    }

    // 模型直接挂在 parent 下（副本地图在模型的父物体上找 ModelMoveCtr），模型上有 CharModel 可按 rid 找到
    public static UserGO Create(Property user, Transform parent, GameObject prefab)
    {
        // With no prefab, an empty GameObject is created so the components can still be attached.
        GameObject model = prefab != null ? GameObjectLoader.Instantiate(prefab, parent) : new GameObject();
        model.name = user.GetRid();
        model.transform.parent = parent;
        UserGO go = U3DUtil.Get<UserGO>(model);
        go.rid = user.GetRid();
        CharModel charModel = U3DUtil.Get<CharModel>(model);
        charModel.rid = go.rid;
        charModel.modelID = ModelM.GetModelID(user.GetClassID());
        return go;
    }
}
