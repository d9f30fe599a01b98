/*
 * Shows reward dialogs one at a time. Show queues a reward and starts Next only when no dialog is
 * up. Next loads the dialog prefab under the Model object, fills it, and hooks confirmBtnClicked
 * so that confirming shows the next reward.
 */
using System.Collections.Generic;
using UnityEngine;
using Logic.LPC;

/// <summary>
/// 奖励提示：奖励（bonus_type、amount、class_id）排队，一个一个用 InstanceRewardDialog 显示，点掉一个再显示下一个
/// </summary>
public static class InstanceReward
{
    static readonly Queue<LPCValue> rewards = new Queue<LPCValue>();

    public static bool IsShowing
    {
        get { return InstanceRewardDialog.isShow || rewards.Count > 0; }
    }

    public static void Show(LPCValue reward)
    {
        rewards.Enqueue(reward);
        if (!InstanceRewardDialog.isShow)
            Next();
    }

    static void Next()
    {
        if (rewards.Count == 0)
            return;
        // Set before the asynchronous load so that rewards arriving meanwhile are queued instead
        // of opening a second dialog. It is cleared if the prefab or the parent is missing.
        InstanceRewardDialog.isShow = true;
        LPCValue reward = rewards.Dequeue();
        ResourceCtr.DownLoad("prefabs/instance/InstanceRewardDialog", delegate(Object prefab)
        {
            GameObject parent = GameObject.Find("Model");
            if (prefab == null || parent == null)
            {
                InstanceRewardDialog.isShow = false;
                return;
            }
            GameObjectLoader.InstantiateLayer(prefab as GameObject, parent.transform);
            InstanceRewardDialog.singleton.SetReward(reward);
            InstanceRewardDialog.confirmBtnClicked += Next;
        }, ResourceCtr.PRIORITY.HIGHT);
    }
}
