/// <summary>
/// 场景切换的回调，参数为场景名
/// </summary>
public delegate void SceneHook(string scene);
