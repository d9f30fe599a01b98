/*
 * Background prefetch of instance map rooms for clients that are not full clients. It waits until
 * the map is initialized and the player's model exists. It then loops: let the high and normal
 * download queues drain, find the room the model stands in, and pre-download the nearest room not
 * yet handled, searching outward ring by ring through the logical room graph.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class InstanceIdleDownload : MonoBehaviour {

    void Start() {
        if (!Logic.GameSetting.FullClient) {
        	Coroutine.DispatchService(_Download(), gameObject);
        }
    }

    IEnumerator _Download() {
        while (!InstanceMap.bInit) {
            yield return null;
        }
        while (CharModel.FindModel(Logic.ME.GetRid()) == null) {
            yield return null;
        }

        // Room numbers already considered in any pass; the list is never cleared, so each room is
        // tried once for the life of the coroutine.
        List<int> checks = new List<int>();
        Dictionary<int, InstanceRoom> rooms = InstanceMap.FindRoom();
        int i;
        int rno;
        while (true) {
            while (ResourceCtr.GetCount(ResourceCtr.PRIORITY.HIGHT) > 0 ||
                ResourceCtr.GetCount(ResourceCtr.PRIORITY.NORMAL) > 0) {
                yield return null;
            }
            yield return new WaitForMSeconds(200);

            rno = InstanceMap.GetModelRno();
            if (!rooms.ContainsKey(rno)) {
                continue;
            }
            List<int>[] list = new List<int>[8];
            for (i = 0; i < list.Length; i++) {
                list[i] = new List<int>();
            }
            list[0].Add(rno);
            // Ring i holds neighbours of ring i-1 that are not already in ring i or i-1, giving
            // seven steps out from the current room; a room may reappear two rings later, and
            // checks skips it then.
            for (i = 1; i < 8; i++) {
                foreach (int r in list[i - 1]) {
                    foreach (int n in Logic.InstanceM.GetLogicMap(r)) {
                        if (list[i].Contains(n) ||
                            list[i - 1].Contains(n)) {
                            continue;
                        }
                        list[i].Add(n);
                    }
                }
            }
            foreach (List<int> toChecks in list) {
                foreach (int r in toChecks) {
                    if (checks.Contains(r)) {
                        continue;
                    }
                    checks.Add(r);
                    if (!rooms.ContainsKey(r)) {
                        Debug.LogError("房间" + r + "不存在下载列表中");
                        continue;
                    }
                    if (rooms[r].HadDownload()) {
                        continue;
                    }
                    rooms[r].PreDownload();
                    // Only one room is started per pass; jumping to L skips the long wait, so the
                    // next room starts as soon as the queues are empty again.
                    goto L;
                }
            }
            yield return new WaitForMSeconds(5000);
            
        L:;
        }
    }
}
