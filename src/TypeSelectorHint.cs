/*
 * Decides on every frame whether a mode selector needs a hint, following the table in the comment
 * below: index 1 checks the ladder remaining times and reward, 2 the arena bonuses, and 3 the chop
 * results. When no hint is due, the effect object is destroyed. Indices below 1 are skipped.
 */
using UnityEngine;
using Logic;
/*
 *
 *天梯   1
 * 竞技场 2
 * 过关 3
 * 
 * 
 * * */
public class TypeSelectorHint : MonoBehaviour {
    GameObject effect;

    public int index;

	// Update is called once per frame
	void Update () {
        Scheduler.Call(delegate()
        {
            HintUp();
        });
	}
    //根据类型提示
    void HintUp()
    {
        if (index < 1) { return; }
        bool isHint = false;
        switch (index)
        { 
            case 1:
                int rank = ArenaM.GetRemainTimes();
                // Hints when the remaining times exceed 17 or the ladder reward is still
                // unclaimed.
                isHint = rank > 17 || ArenaM.IsGetArenaLadderReward() == false;
                break;
            case 2:
                isHint = ArenaM.IsGetAllBonus() == false;
                break;
            case 3:
                // Hints when no best result is recorded, or when the chop reward is unclaimed and
                // a backup result is above 0.
                if (ME.user.Query<int>("chop/best_result") == 0 || (ArenaM.IsGetArenaChopReward() == false && ME.user.Query<int>("chop/best_backup") > 0))
                { isHint = true; }
                break;
        }

        if (isHint == true)
        {
        }
        else
        {
            if (effect != null)
            {
                GameObject.DestroyObject(effect);
            }
        }
    }
}
