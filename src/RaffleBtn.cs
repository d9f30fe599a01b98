/*
 * Attaches a click listener from UIEventListener to the object it sits on and keeps that listener
 * in a public field.
 */
using UnityEngine;

public class RaffleBtn    : MonoBehaviour 
{

    public UIEventListener listener;

    void Start()
    {
        Scheduler.Call(() =>
            {
                listener = UIEventListener.Get(gameObject);
                listener.onClick += OnClickEventHandler;
            });        
    }

    private void OnClickEventHandler(GameObject go)
    {
       
    }
}
