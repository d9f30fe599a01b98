/*
 * Runs a polling loop that survives scene loads and opens the raffle when the player has LOTTERY
 * status. To open it, the player must be in game, no scene may be loading, no raffle or report UI
 * may be open, and no high-priority downloads may be pending.
 */
using UnityEngine;
using System.Collections;
using Logic;

public class LotteryCheck : MonoBehaviour {
    void Awake()
    {
        //don't destory on load
        DontDestroyOnLoad(this.gameObject);
        Coroutine.DispatchService(Check());
    }
    IEnumerator Check()
    {
        while (true)
        {
            // Checks about once a second; each failed check just restarts the wait.
            yield return new WaitForMSeconds(1000);
            if (!ME.isInGame || !ME.user.status.CheckStatus("LOTTERY") || SceneM.IsLoading)
                continue;
            if (InstanceRaffleUI.instance != null || ComfirmReport.instance != null)
                continue;
            yield return null;
            // After an extra delay all conditions are checked again, since they may have changed
            // during the wait.
            yield return new WaitForMSeconds(2000);

            if (!ME.isInGame || !ME.user.status.CheckStatus("LOTTERY"))
                continue;
            if (InstanceRaffleUI.instance != null || ComfirmReport.instance != null || SceneM.IsLoading)
                continue;

            // Waits while high-priority resource downloads are still queued.
            if (ResourceCtr.GetCount(ResourceCtr.PRIORITY.HIGHT) > 0)
                continue;

            WorldMapOpenStandalon.OpenRaffle();
        }        
    }
}
