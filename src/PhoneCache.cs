/*
 * For each visible monster in the instance, maps its class_id to a model row and queues that
 * model's resource through PhoneTool.LoadModel. The callback ignores the loaded object, and
 * monsters without a model row are skipped.
 */
using UnityEngine;
using Logic;

/// <summary>
/// 手机上的预先载入：副本房间打开时先载入房间里看得见的怪物的模型
/// </summary>
public class PhoneCache
{
    public static PhoneCache instance = new PhoneCache();

    public void InstanceMonster()
    {
        foreach (Dbase monster in InstanceM.GetVisibleData().Values)
        {
            IRow model = ModelM.GetModelInfo(ModelM.GetModelID(monster.Query<int>("class_id")));
            if (model != null)
                PhoneTool.LoadModel(model.Query<string>("name"), delegate(Object ob) { });
        }
    }
}
