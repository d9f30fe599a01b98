/*
 * Drives the event and combat markers on the world map home button from hint components found on
 * the owners objects. Awake, on a scheduled call, sorts each owner's PlunderGoingHint,
 * PlunderBtnHint, InstanceAssbyHint and TransportHint into lists and runs CheckHints, which other
 * code can call again to refresh.
 */
using UnityEngine;
using System.Collections.Generic;
using Logic;

public class WorldMapHomeHint : MonoBehaviour
{
    public List<GameObject> owners = new List<GameObject>();
    List<PlunderGoingHint> hints = new List<PlunderGoingHint>();
    List<PlunderBtnHint> plunderHints = new List<PlunderBtnHint>();//劫掠
    List<InstanceAssbyHint> assbyHints = new List<InstanceAssbyHint>();//集結
    List<TransportHint> transportHints = new List<TransportHint>(); //衙門
    public GameObject eventHint;
    public GameObject combatHint;
    void Awake()
    {
        Scheduler.Call(
        () =>
        {
            // An owner carrying several of these components is added to each matching list.
            foreach (GameObject owner in owners)
            {
                PlunderGoingHint p= owner.GetComponent<PlunderGoingHint>();
                if (p != null)
                {
                    hints.Add(p);
                }
                PlunderBtnHint pb = owner.GetComponent<PlunderBtnHint>();
                if (pb != null)
                {
                    plunderHints.Add(pb);
                }
                InstanceAssbyHint assbyHint = owner.GetComponent<InstanceAssbyHint>();
                if (assbyHint != null)
                {
                    assbyHints.Add(assbyHint);
                }
                TransportHint transportHint = owner.GetComponent<TransportHint>();
                if (transportHint != null)
                {
                    transportHints.Add(transportHint);
                }
            }
            CheckHints();
        });
    }
    public void CheckHints()
    {
        // Both markers are hidden first, so each is on only if a check below turns it on.
        ForceUnActive();
            bool somePassed = false;
            // Stops at the first plunder hint whose condition holds.
            if (plunderHints != null && plunderHints.Count > 0)
            {
                for (int i = 0; i < plunderHints.Count; i++)
                {
                    if (plunderHints[i].isConditionOk())
                    {
                        somePassed = true;
                        break;
                    }
                    else
                    {
                        somePassed = false;
                    }
                }
            }
            // The event marker is decided only inside this loop, so with no TransportHint it stays
            // hidden even when a plunder hint passed.
            foreach (TransportHint t in transportHints)
            {
                if (somePassed||t.isConditionOk())
                {
                    eventHint.SetActive(true);
                    break;
                }
                else
                {
                    eventHint.SetActive(false);
                    continue;
                }
            }
            // Same first-match scan over the plunder-going hints.
            if (hints != null && hints.Count > 0)
            {
                for (int i = 0; i < hints.Count; i++)
                {
                    if (hints[i].isConditionOk())
                    {
                        somePassed = true;
                        break;
                    }
                    else
                    {
                        somePassed = false;
                    }
                }
            }
            // As with the event marker, the combat marker needs at least one InstanceAssbyHint to
            // be shown.
            foreach (InstanceAssbyHint t in assbyHints)
            {
                
                if (somePassed||t.isConditionOk())
                {
                    combatHint.SetActive(true);
                    break;
                }
                else
                {
                    combatHint.SetActive(false);
                }
            }
    }
    /// <summary>
    /// Hides both markers, skipping any left unassigned.
    /// </summary>
    public void ForceUnActive()
    {
        if (eventHint != null)
        {
            eventHint.SetActive(false);
        }
        if (combatHint != null)
        {
            combatHint.SetActive(false);
        }
    }
}
